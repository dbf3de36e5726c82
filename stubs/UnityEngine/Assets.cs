// Stand-in for Unity's assets and storage: Resources loading from a folder beside the program,
// the asset types, AudioSource (prints what it plays), PlayerPrefs in a JSON file, and
// JsonUtility on Newtonsoft.Json over public and [SerializeField] fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;

        /// <summary>
        /// Only prints the clip's name, volume and mute flag; no sound is played and loop is
        /// ignored, unlike Unity.
        /// </summary>
        public void Play()
        {
            Sound(clip);
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Pause halts the playing clip so that Play can resume
        /// it.
        /// </summary>
        public void Pause()
        {
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Sound(oneShot);
        }

        void Sound(AudioClip played)
        {
            Console.WriteLine("[sound] " + (played == null ? "none" : played.name) + " at volume " + volume.ToString("0.##") + (mute ? ", muted" : ""));
        }
    }

    /// <summary>
    /// Assets come from the folder named by UNITY_RESOURCES, by default Resources beside the
    /// program: .txt and .json are TextAssets, .png Sprites, .wav AudioClips.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root
        {
            get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static IEnumerable<Object> Assets(string folder, string pattern)
        {
            string dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir))
            {
                yield break;
            }
            foreach (string file in Directory.GetFiles(dir, pattern).OrderBy(f => f, StringComparer.Ordinal))
            {
                Object asset;
                if (!loaded.TryGetValue(file, out asset))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    switch (Path.GetExtension(file).ToLowerInvariant())
                    {
                        case ".txt":
                        case ".json":
                            asset = new TextAsset { name = name, text = File.ReadAllText(file) };
                            break;
                        case ".png":
                            // A .png gives a Sprite with a name only, with no texture or size as
                            // Unity's sprites have.
                            asset = new Sprite { name = name };
                            break;
                        case ".wav":
                            asset = new AudioClip { name = name };
                            break;
                    }
                    loaded[file] = asset;
                }
                if (asset != null)
                {
                    yield return asset;
                }
            }
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Assets(Path.GetDirectoryName(path), Path.GetFileName(path) + ".*").FirstOrDefault(systemTypeInstance.IsInstanceOfType);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Assets(path, "*").OfType<T>().ToArray();
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // Loads at once and returns a finished request, while Unity loads in the background.
            return new ResourceRequest { asset = Load(path, type) };
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }
    }

    /// <summary>
    /// Kept in the JSON file named by PLAYERPREFS_FILE, by default playerprefs.json in the
    /// working folder, written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                }
                return prefs;
            }
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            // Writes the whole file at each change, where Unity keeps PlayerPrefs changes in
            // memory until Save or quit.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.WriteAllText(FilePath, "{}");
        }
    }

    public static class JsonUtility
    {
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Unlike Unity's JsonUtility, nested classes without [Serializable] and
                // dictionaries are written and read here too.
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
