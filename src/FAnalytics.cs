/*
 * Keeps play counters on the device in PlayerPrefs and reconciles them with a remote analytics
 * service. Start loads the saved counters and asks the service for its copy, and the reply decides
 * whether the local copy is pushed up or replaced by the server's. During play, the story methods
 * raise counters in memory. CompletedSessions then adds in per-story play counts and elapsed time,
 * saves locally and posts the full record. The static INSTANCE is set only in Start, so it is null
 * before then.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;
using System.Text;
using SimpleJSON;
using System.Linq;

/// <summary>
/// Field names match the JSON keys that JsonUtility reads and writes, both in PlayerPrefs and in
/// the server reply.
/// </summary>
[Serializable]
public class AnalyticsField
{
    public int Session;
    public int Stories_counter;
    public float Total;
    public int Stories_incomplete;
    public int Stories_complete;
}

public class FAnalytics : MonoBehaviour
{
   

    public int session;
    public int numberOfTimesPlayed;
    public float timeSpent;
    private int incompleteStory;
    private int completeStory;

    private bool isFirstTime = true;

    private AnalyticsField analyticsField_Local = new AnalyticsField();
    private AnalyticsField analyticsField_Server = new AnalyticsField();


    private string storyAnalytics = "storyAnalytics";

    private static FAnalytics instance;

    void Start()
    {
        AndroidInterface.INSTANCE.getBaseURL();

        // Surviving scene loads keeps one set of counters for the whole run.
        DontDestroyOnLoad(gameObject);

        instance = this;

        string temp = PlayerPrefs.GetString(storyAnalytics);
        if (temp != string.Empty)
        {
            analyticsField_Local = JsonUtility.FromJson<AnalyticsField>(temp);
        }

        RequestServerdata();

    }

    //Sendevent
    public void SendEvent(string key, string value)
    {
        Dictionary<string, string> eventParam = new Dictionary<string, string>();
        eventParam.Add(key, value);
    }

    public static FAnalytics INSTANCE
    {
        get { return instance; }
    }

    //User session start
    public void FirstSessionEvent()
    {
        // isFirstTime limits the session increment to once per component lifetime, however often
        // this is called.
        if (isFirstTime)
        {
            isFirstTime = false;
            print("First Session event send");
            analyticsField_Local.Session++;
            PlayerPrefs.SetInt(Constants.SESSION_PLAYED_COUNT, analyticsField_Local.Session);
            SendEvent(Constants.SESSION_PLAYED_COUNT, analyticsField_Local.Session.ToString());
        }

    }

    //User completed session
    public void CompletedSessions()
    {
        // Adds the current story's count, which StoryCount raises each time it is called for that
        // story.
        analyticsField_Local.Stories_counter += DataManager.INSTANCE.GetStory().count;
        SendEvent("Story played count", numberOfTimesPlayed.ToString());
        Dictionary<string, object> JSON = new Dictionary<string, object>();

        // realtimeSinceStartup is the number of seconds since the application started, and it is
        // added to the running total on each call.
        analyticsField_Local.Total += Time.realtimeSinceStartup;

        JSON.Add("Game", "Story");
        JSON.Add("User", UserManager.sharedInstance.USER.parent_user_id);
        JSON.Add("Session", analyticsField_Local.Session.ToString());
        JSON.Add("Stories_complete", analyticsField_Local.Stories_complete.ToString());
        JSON.Add("Stories_incomplete", analyticsField_Local.Stories_incomplete.ToString());
        JSON.Add("Stories_counter", analyticsField_Local.Stories_counter.ToString());
        JSON.Add("Total", analyticsField_Local.Total.ToString());
        JSON.Add("Password", UserManager.sharedInstance.USER.password);
        JSON.Add("Email", UserManager.sharedInstance.USER.email);


        // Saved locally before the request starts, so the counters persist whatever the network
        // outcome.
        PlayerPrefs.SetString(storyAnalytics, JsonUtility.ToJson(analyticsField_Local));

        StartCoroutine(WSHelper.sharedInstance.getResponseFromURl("orientdb/analytics/add", JSON, Callback));

    }

    public void StoryCompleted(string storyName)
    {
        SendEvent("Story Completed", storyName);
        analyticsField_Local.Stories_complete++;
    }

    public void InCompleteStory(string storyName)
    {
        SendEvent("Story incomplete", storyName);
        analyticsField_Local.Stories_incomplete++;
    }

    /// <summary>
    /// Changes the Story object held by DataManager, so the count lives as long as that object and
    /// is not saved by itself.
    /// </summary>
    public void StoryCount()
    {
        Story story = DataManager.INSTANCE.GetStory();
        story.count++;
    }

    public void TotalTimeSpentInGame()
    {
        PlayerPrefs.SetFloat(Constants.DURATION, timeSpent);
        SendEvent(Constants.DURATION, timeSpent.ToString());
    }

    void OnApplicationPause()
    {
        TotalTimeSpentInGame();
    }

    /// <summary>
    /// Replies to add requests are only printed.
    /// </summary>
    void Callback(JSONNode response, string error)
    {
        print(response);
    }

    void GetDataFromServer(JSONNode response, string error)
    {
        print(response);

        if (error == null)
        {
            try
            {
                // Only the first element of the reply is parsed; an empty or malformed reply
                // throws into the catch below and leaves the local counters unchanged.
                analyticsField_Server = JsonUtility.FromJson<AnalyticsField>(response[0].ToString());

                if (analyticsField_Local != null)
                {
                    // The session count decides which copy wins: server 4 and local 6 pushes the
                    // local copy, while equal counts such as 6 and 6 adopt the server copy and
                    // save it.
                    if (analyticsField_Server.Session < analyticsField_Local.Session && analyticsField_Local != null)
                    {
                        //Send data if local greater than server.
                        SendLocalDataToServer();
                    }
                    else
                    {
                        //store server data to local in case server greater that local
                        analyticsField_Local = analyticsField_Server;
                        PlayerPrefs.SetString(storyAnalytics, JsonUtility.ToJson(analyticsField_Local));
                    }
                }
                else
                {
                    analyticsField_Local = analyticsField_Server;
                }
            }
            catch (Exception e)
            {
                print("Unable t fetch analytics");
            }
        }
        else
        {
            print("Error " + error);
        }
    }


    /// <summary>
    /// The user id and credentials come from UserManager, so its USER must be set before Start
    /// runs.
    /// </summary>
    void RequestServerdata()
    {
        print("Getting data from server");
        Dictionary<string, object> JSON = new Dictionary<string, object>();

        JSON.Add("Game", "Story");
        JSON.Add("User", UserManager.sharedInstance.USER.parent_user_id);
        JSON.Add("Password", UserManager.sharedInstance.USER.password);
        JSON.Add("Email", UserManager.sharedInstance.USER.email);

        StartCoroutine(WSHelper.sharedInstance.getResponseFromURl("orientdb/analytics/select", JSON, GetDataFromServer));
    }

    /// <summary>
    /// Sends the same fields as CompletedSessions, but without adding to any counter.
    /// </summary>
    void SendLocalDataToServer()
    {
        Dictionary<string, object> JSON = new Dictionary<string, object>();


        JSON.Add("Game", "Story");
        JSON.Add("User", UserManager.sharedInstance.USER.parent_user_id);
        JSON.Add("Session", analyticsField_Local.Session.ToString());
        JSON.Add("Stories_complete", analyticsField_Local.Stories_complete.ToString());
        JSON.Add("Stories_incomplete", analyticsField_Local.Stories_incomplete.ToString());
        JSON.Add("Stories_counter", analyticsField_Local.Stories_counter.ToString());
        JSON.Add("Total", analyticsField_Local.Total.ToString());
        JSON.Add("Password", UserManager.sharedInstance.USER.password);
        JSON.Add("Email", UserManager.sharedInstance.USER.email);


        StartCoroutine(WSHelper.sharedInstance.getResponseFromURl("orientdb/analytics/add", JSON, Callback));
    }
}
