/*
 * Loads the story catalogue, the per-set progress record and a word replacement table, and tracks
 * the open story. Start builds the progress record from PlayerPrefs, merging in sets the bundled
 * configuration adds, and mirrors each story's flag into a name lookup. init must run after that
 * Start, because SetConfiguration keeps only the stories the record names, in record order; on an
 * empty record the catalogue ends up empty. A catalogue position is then read as set index / 3 and
 * slot index % 3, so each set holds three stories.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class DataManager : MonoBehaviour
{
    private static DataManager instance;
    private List<StoryFrame> story;
    private List<Sprite> storyPages;
    private Story currentStory;
    [SerializeField]
    private Stories stories;
    private string storyName;
    private Sprite[] grid;
    private Sprite[] list;
    private int storyIndex;
    private StringDictionary wordsToReplace = new StringDictionary();

    private string CONFIG_PREF = "config";

    StoryConfig storyConfig = new StoryConfig();

    private Dictionary<string, Sprite> gridSprites = new Dictionary<string, Sprite>();
    private Dictionary<string, Sprite> listSprites = new Dictionary<string, Sprite>();
    private Dictionary<string, bool> storyStatus = new Dictionary<string, bool>();

    /// <summary>
    /// Returns the scene's DataManager, creating a GameObject with one when none exists, and caches
    /// the result in instance.
    /// </summary>
    public static DataManager INSTANCE
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(DataManager)) as DataManager;
                if (instance == null)
                {
                    GameObject obj = new GameObject("DataManager");
                    instance = obj.AddComponent<DataManager>();
                }
            }
            return instance;
        }
    }

    void Start()
    {
        // An absent key returns string.Empty and takes the first-run branch, which copies the
        // bundled configuration.
        string temp = PlayerPrefs.GetString(CONFIG_PREF);
        print(temp);
        StoryConfig configFile = new StoryConfig();
        if (temp != string.Empty)
        {
            storyConfig = JsonUtility.FromJson<StoryConfig>(temp);
            configFile = JsonUtility.FromJson<StoryConfig>(GameManager.INSTANCE.configuration.text);
            print(storyConfig.storySet.Count + " " + configFile.storySet.Count);

            // Only extra bundled sets are merged, and saved sets keep their progress. With 2 saved
            // and 4 bundled sets, bundled sets 2 and 3 are appended.
            if(storyConfig.storySet.Count < configFile.storySet.Count)
            {
                int last = storyConfig.storySet.Count - 1;

                print(storyConfig.storySet.Count + " " + configFile.storySet.Count);
                // Reads slots 0 to 2, so each saved set needs at least three storyLock entries.
                bool flag = storyConfig.storySet[last].storyLock[0].flag && storyConfig.storySet[last].storyLock[1].flag && storyConfig.storySet[last].storyLock[2].flag;
                print("Previous set unlocked " + flag);

                for (int i = storyConfig.storySet.Count; i < configFile.storySet.Count; i++)
                {
                    storyConfig.storySet.Add(configFile.storySet[i]);
                }

                

                // If the last saved set was completed before the merge, the first appended set
                // gets locked = true, as CheckSetComplete does during play.
                if (flag)
                {
                    print("unlocking story set");
                    storyConfig.storySet[last + 1].locked = true;
                }

                PlayerPrefs.SetString(CONFIG_PREF, JsonUtility.ToJson(storyConfig));
            }
        }
        else
        {
            storyConfig = JsonUtility.FromJson<StoryConfig>(GameManager.INSTANCE.configuration.text);
            PlayerPrefs.SetString(CONFIG_PREF, JsonUtility.ToJson(storyConfig));
        }

        // Built after the merge so that appended stories are included; Add throws on a repeated
        // name, so story names must be unique across sets.
        for(int i = 0; i < storyConfig.storySet.Count; i++)
        {
            storyStatus.Add(storyConfig.storySet[i].storyLock[0].storyName, storyConfig.storySet[i].storyLock[0].flag);
            storyStatus.Add(storyConfig.storySet[i].storyLock[1].storyName, storyConfig.storySet[i].storyLock[1].flag);
            storyStatus.Add(storyConfig.storySet[i].storyLock[2].storyName, storyConfig.storySet[i].storyLock[2].flag);
        }

    }

    public void init()
    {
        print(gameObject.name);
        TextAsset asset = GameManager.INSTANCE.stories;

        stories = JsonUtility.FromJson<Stories>(asset.text);
        SetConfiguration();  
                      

        TextAsset correctWords = GameManager.INSTANCE.correctWords;
        TextAsset wrongWords = GameManager.INSTANCE.wrongWords;

        // Line i of the wrong-word asset maps to line i of the correct-word asset, which needs at
        // least as many lines; Trim drops the carriage return that Split leaves on CRLF text.
        // StringDictionary keys are case-insensitive, and a repeated wrong word throws.
        string[] corrWords = correctWords.text.Split('\n');
        string[] wroWords = wrongWords.text.Split('\n');
        for(int i = 0; i < wroWords.Length; i++)
        {
            wordsToReplace.Add(wroWords[i].Trim(), corrWords[i].Trim());
        }

    }

       public void loadStory(int index)
    {


        story = stories.stories[index].storyFrame;
        storyName = stories.stories[index].name;
        currentStory = stories.stories[index];
        storyIndex = index;

        // Background music starts half a second after the story is selected.
        LeanTween.delayedCall(0.5f, ()=> {
            SoundManager.INSTANCE.playAmbientSound(stories.stories[index].bgMusic);
        });

    }

    public void SetConfiguration()
    {
        List<string> seq = new List<string>();
        grid = Resources.LoadAll<Sprite>("SplashGrid");
        list = Resources.LoadAll<Sprite>("SplashFront");

        for (int i = 0; i < storyConfig.storySet.Count; i++)
        {
            for(int j = 0; j < storyConfig.storySet[i].storyLock.Count; j++)
            {
                seq.Add(storyConfig.storySet[i].storyLock[j].storyName);
            }
          
        }
        Stories storeis = new Stories();
        for (int i = 0; i < seq.Count; i++)
        {
            // Configured names missing from the catalogue are skipped, so the set arithmetic
            // relies on every configured name existing in it.
            int index = stories.stories.FindIndex(f => f.name == seq[i]);
            if (index != -1)
            {
                storeis.stories.Add(stories.stories[index]);
            }
        }
        // list[i] is paired by position with grid[i], so grid needs at least as many sprites as
        // list; Add throws on a repeated name, so this runs once per instance.
        for (int i = 0; i < list.Length; i++)
        {
            listSprites.Add(list[i].name, list[i]);
            gridSprites.Add(grid[i].name, grid[i]);
        }
        stories = storeis;
    }

    public void CheckSetComplete()
    {

        // Example: storyIndex 7 gives set 2, slot 1.
        int set = storyIndex / 3;

        storyConfig.storySet[set].storyLock[storyIndex % 3].flag = true;
        print(storyConfig.storySet[set].storyLock[storyIndex % 3].storyName + " " + currentStory.name);
        storyStatus[currentStory.name] = true;

        // The next set changes only when all three slots are true and a next set exists; the
        // record is saved on every call either way.
        if (storyConfig.storySet[set].storyLock[0].flag && storyConfig.storySet[set].storyLock[1].flag && storyConfig.storySet[set].storyLock[2].flag && (set + 1) < storyConfig.storySet.Count)
        {
            //Unlock next set
            storyConfig.storySet[set + 1].locked = true;
        }

        PlayerPrefs.SetString(CONFIG_PREF, JsonUtility.ToJson(storyConfig));
    }

    public bool CheckStoryFlag()
    {
        return storyConfig.storySet[storyIndex / 3].storyLock[storyIndex % 3].flag;
    }

    public bool CheckStoryFlag(int sIndex)
    {
        int lockIndex = sIndex % 3;
        
        print(JsonUtility.ToJson(storyConfig));
        print(storyConfig.storySet[sIndex / 3].storyLock[lockIndex].flag + " "+ storyConfig.storySet[sIndex / 3].storyLock[lockIndex].storyName);
        return storyConfig.storySet[sIndex / 3].storyLock[lockIndex].flag;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name that is absent from every set.
    /// </summary>
    public bool CheckStoryFlag(string storyName)
    {
        return storyStatus[storyName];
    }

    public string GetCustomStoryName(int i)
    {
        return stories.stories[i].name;
    }

    public Story GetStory()
    {
        return currentStory;
    }

    public Stories STORIES
    {
        get { return stories; }
    }

    public List<StoryFrame> STORY
    {
        get
        {
            return story;
        }
    }

    public int STORY_INDEX
    {
        get
        {
            return storyIndex;
        }
    }

    public Dictionary<string, Sprite> GRID_SPRITE
    {
        get { return gridSprites; }
    }

    public Dictionary<string, Sprite> LIST_SPRITE
    {
        get { return listSprites; }
    }

    public Dictionary<string, bool> STORY_STATUS
    {
        get { return storyStatus; }
    }

    public string STORY_NAME
    {
        get
        {
            return storyName;
        }
    }

    public StringDictionary WRONG_TO_REPLACE
    {
        get
        {
            return wordsToReplace;
        }
    }

    public StoryConfig STORY_CONFIG
    {
        get { return storyConfig; }
    }

}

[Serializable]
public class StoryConfig
{
    public List<StorySet> storySet = new List<StorySet>();
}

[Serializable]
public class StorySet
{
    public bool locked;
    public List<StoryLock> storyLock = new List<StoryLock>();
}

[Serializable]
public class StoryLock
{
    public string storyName;
    public bool flag;
}
