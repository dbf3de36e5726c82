using UnityEngine;

/// <summary>
/// The bridge to the Android app that hosts the game. Calls go to the app's current activity;
/// the app answers by UnitySendMessage on the object named "AndroidInterface", and each answer is
/// raised as an event.
/// </summary>
public class AndroidInterface : MonoBehaviour
{
    private static AndroidInterface instance;

    public static AndroidInterface INSTANCE
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(AndroidInterface)) as AndroidInterface;
                if (instance == null)
                {
                    GameObject obj = new GameObject("AndroidInterface");
                    instance = obj.AddComponent<AndroidInterface>();
                }
            }
            return instance;
        }
    }

    public delegate void HostCallback(AndroidUnityData data);
    public delegate void HostEvent();

    public HostCallback Robotconnect;
    public HostCallback TTScomplete;
    public HostEvent TTSinit;
    public HostEvent TTSstarted;

    //This game's name in the user's game list
    public string gameName = "Story";

    //Shown when the host reports the robot disconnected
    public GameObject robotDisconnectPanel;

    private AndroidJavaObject activity;

    // Obtained on first use, so the calls work whichever object's OnEnable runs first.
    private AndroidJavaObject Activity
    {
        get
        {
            if (activity == null)
            {
                activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }
            return activity;
        }
    }

    void Awake()
    {
        UserManager.sharedInstance.SetUser(Activity.Call<string>("getUserData"));
    }

    public void SpeakTTS(string text)
    {
        Activity.Call("speakTTS", text);
    }

    public void StopTTS()
    {
        Activity.Call("stopTTS");
    }

    public void ExpressionPlay(string expression)
    {
        Activity.Call("expressionPlay", expression);
    }

    public void RobotConnect(string robot)
    {
        Activity.Call("robotConnect", robot);
    }

    public void OnGameStart()
    {
        Activity.Call("onGameStart");
    }

    public void OnGameEnd()
    {
        Activity.Call("onGameEnd");
    }

    public void StartStatsEnquiry()
    {
        Activity.Call("startStatsEnquiry");
    }

    public void getBaseURL()
    {
        WSHelper.sharedInstance.baseURL = Activity.Call<string>("getBaseURL");
    }

    //Receivers called by the host
    public void OnTTSInit(string data)
    {
        if (TTSinit != null)
            TTSinit();
    }

    public void OnTTSStarted(string data)
    {
        if (TTSstarted != null)
            TTSstarted();
    }

    public void OnTTSComplete(string data)
    {
        if (TTScomplete != null)
            TTScomplete(new AndroidUnityData());
    }

    public void OnRobotConnect(string data)
    {
        if (Robotconnect != null)
            Robotconnect(new AndroidUnityData());
    }

    public void OnRobotDisconnect(string data)
    {
        robotDisconnectPanel.SetActive(true);
    }
}

/// <summary>
/// What a host callback carries.
/// </summary>
public class AndroidUnityData
{
}
