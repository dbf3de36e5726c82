using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the game through the scenes as the example builds them, steps the clock, types
/// commands and reads what the game and its host printed.
/// </summary>
static class Game
{
    static StringWriter log = new StringWriter();
    static TextWriter writer = TextWriter.Synchronized(log);

    public static void Load(string scene, bool keepPrefs = false)
    {
        Player.Reset();
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        if (Environment.GetEnvironmentVariable("ANALYTICS_URL") == null)
        {
            Environment.SetEnvironmentVariable("ANALYTICS_URL", "http://127.0.0.1:1/");
        }
        log = new StringWriter();
        writer = TextWriter.Synchronized(log);
        Console.SetOut(writer);
        Scenes.Register();
        SceneManager.LoadScene(scene);
    }

    /// <summary>Loads the game's scene and runs it until the books are shown.</summary>
    public static void Start(bool keepPrefs = false)
    {
        Load("BotSelection", keepPrefs);
        Player.Step(2.5f);
    }

    /// <summary>Saves a configuration made from the shipped one, as an earlier run would have.</summary>
    public static void SaveConfig(Action<StoryConfig> change)
    {
        StoryConfig config = JsonUtility.FromJson<StoryConfig>(Resources.Load<TextAsset>("Configuration").text);
        change(config);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("config", JsonUtility.ToJson(config));
    }

    public static void Do(string command, float seconds = 0.5f)
    {
        Player.Command(command);
        Player.Step(seconds);
    }

    /// <summary>What was printed since the last call; never an exception.</summary>
    public static string Output()
    {
        string text;
        lock (writer)
        {
            text = log.ToString();
            log.GetStringBuilder().Clear();
        }
        Assert.DoesNotContain("Exception", text);
        return text;
    }

    /// <summary>Runs frames until the output holds the text, for answers over real HTTP.</summary>
    public static string Await(string text)
    {
        string output = string.Empty;
        for (int i = 0; i < 300 && !output.Contains(text); i++)
        {
            Player.Step(Player.FrameTime);
            System.Threading.Thread.Sleep(10);
            output += Output();
        }
        Assert.Contains(text, output);
        return output;
    }

    public static T Find<T>(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        return Find<Text>(name).text;
    }

    public static bool Enabled(string name)
    {
        return Find<Selectable>(name).interactable;
    }

    public static string Sprite(string name)
    {
        return Find<Image>(name).overrideSprite.name;
    }
}
