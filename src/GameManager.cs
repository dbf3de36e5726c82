/*
 * Central scene object that holds the UI panels and the text assets other managers read, and
 * routes the Android back key. It listens for the text-to-speech ready event to start the splash
 * sequence, and Start also calls that handler once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    private static GameManager instance;

    /// <summary>
    /// Same find-or-create singleton as the other managers; a created instance has no panels or
    /// assets assigned.
    /// </summary>
    public static GameManager INSTANCE
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                if (instance == null)
                {
                    GameObject obj = new GameObject("GameManager");
                    instance = obj.AddComponent<GameManager>();
                }
            }
            return instance;
        }
    }


    [SerializeField]
    public StoryPanel storyPanel;
    [SerializeField]
    public BookPanel bookPanel;

    public SettingPanel settingPanel;
    public SpalshPanel spalshPanel;
    public ExitPanel exitPanel;
    public PopUp popUpPanel;
    public GameObject botSelection;


    public TextAsset stories;
    public TextAsset wrongWords;
    public TextAsset correctWords;
    public TextAsset configuration;

   

    public SCREEN CURRRENT_SCREEN;

   

    /// <summary>
    /// Subscribed on enable and removed on disable, so events reach this object only while it is
    /// active.
    /// </summary>
    private void OnEnable()
    {
        AndroidInterface.INSTANCE.Robotconnect += OnRobotConnected;
        AndroidInterface.INSTANCE.TTSinit += OnTTSInit;
        AndroidInterface.INSTANCE.StartStatsEnquiry();
    }

    private void OnDisable()
    {
        AndroidInterface.INSTANCE.Robotconnect -= OnRobotConnected;
        AndroidInterface.INSTANCE.TTSinit -= OnTTSInit;
    }

    // Use this for initialization
    void Start () {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        print("Game manager started");


        BtInfo.INSTANCE.ConnectionSuccess++;

        botSelection.SetActive(false);
        OnTTSInit();



    }
	
	// Update is called once per frame
	void Update () {
		// Escape maps to the Android back button, and each screen value picks its own close or
		// exit action.
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            switch(CURRRENT_SCREEN)
            {
                case SCREEN.BOOK_SCREEN:
                    exitPanel.Enable();
                    break;
                case SCREEN.STORY_SCREEN:
                    storyPanel.OnCLose();
                    break;
                case SCREEN.EXIT_SCREEN:
                    exitPanel.Disable();
                    break;
                case SCREEN.SETTING_SCREEN:
                    settingPanel.Disable();
                    break;
            }
        }
	}

    void OnRobotConnected(AndroidUnityData audata)
    {
    }

    void OnTTSInit()
    {
        botSelection.SetActive(false);

        AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.spalsh.text);
        // The splash panel opens two seconds after the expression starts.
        LeanTween.delayedCall(2f, () =>
        {
            spalshPanel.Init();
        });
    }

    /// <summary>
    /// Divides by three using shifts. Since n = 4q + r, n / 3 = q + (q + r) / 3, so each pass adds
    /// q = n &gt;&gt; 2 and continues with q + (n &amp; 3). Example 10: adds 2 and continues with
    /// 4, then adds 1 and continues with 1, giving 3. Example 9: adds 2 and leaves 3, and the final
    /// check adds 1. Inputs below 3, including negatives, return 0.
    /// </summary>
    public int DivideByThree(int num)
    {
        int divisions = 0;
        while(num > 3)
        {
            divisions = (num >> 2) + divisions;
            num = (num >> 2) + (num & 3);
        }
        if(num == 3)
        {
            divisions = divisions + 1;
        }
        return divisions;
    }

    /// <summary>
    /// Runs from the component's context menu in the editor.
    /// </summary>
    [ContextMenu("Clear Playerprefs")]
    public void ClearPlayerPrefs()
    {
        Debug.Log("Clearing PlayerPrefs");
        PlayerPrefs.DeleteAll();
    }
}

public enum SCREEN
{
    BOOK_SCREEN,
    STORY_SCREEN,
    EXIT_SCREEN,
    SETTING_SCREEN
}
