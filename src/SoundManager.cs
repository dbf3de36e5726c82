/*
 * Plays background music, voice and effect clips, and UI sounds, and stores volume settings in
 * PlayerPrefs. Start creates a looping source for music and a second source for clips, so the play
 * methods need Start to have run first. The volume setters both apply the level and save it, so
 * the assignments at the end of Start also save the first-run defaults.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    [SerializeField]
    public AudioSource pageTurn;
    [SerializeField]
    public AudioSource playSelection;
    [SerializeField]
    public AudioSource rewindSelect;
    [SerializeField]
    public AudioSource stopPause;

    private AudioSource bgSource;
    private AudioSource clipSource;

    private bool ambientSound;
    private bool clipSound;

    private float ambientVol;
    private float clipVol;

    public static SoundManager INSTANCE
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if (instance == null)
                {
                    GameObject go = new GameObject("SoudManager");
                    instance = go.AddComponent<SoundManager>();
                }
            }
            return instance;
        }
    }


    // Use this for initialization
    void Start()
    {

        DontDestroyOnLoad(gameObject);
        // GetInt returns 0 for a missing key, so a fresh install takes the default volumes of 0.75
        // and 1.0.
        if (PlayerPrefs.GetInt(Constants.FIRST_TIME) == 0)
        {
            ambientVol = 0.75f;
            clipVol = 1.0f;
            PlayerPrefs.SetInt(Constants.FIRST_TIME, 1);
        }
        else
        {
            ambientVol = PlayerPrefs.GetFloat(Constants.AMB_VOL);
            clipVol = PlayerPrefs.GetFloat(Constants.CLIP_VOL);
        }
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        clipSource = gameObject.AddComponent<AudioSource>();

        AMB_VOL = ambientVol;
        CLIP_VOL = clipVol;
    }

    public void playAmbientSound(string s)
    {
        // Clips are loaded by name from a Resources sfx folder.
        AudioClip a = Resources.Load("sfx/" + s) as AudioClip;
        bgSource.clip = a;
        bgSource.Play();
        // Music fades in from silence to the ambient volume over half a second.
        LeanTween.value(gameObject, 0f, ambientVol, 0.5f).setOnUpdate(UpdateVolume);
    }

    public void PlayAudioClip(string s)
    {
        AudioClip a = Resources.Load("sfx/" + s) as AudioClip;
        clipSource.clip = a;
        clipSource.Play();
    }

    public void playEffect(string clipName)
    {
        AudioClip clip = Resources.Load("sfx/" + clipName) as AudioClip;
        // PlayOneShot lets effects overlap the clip source's current clip; a name that does not
        // load plays nothing.
        if(clip!= null)
            clipSource.PlayOneShot(clip);
    }

    public void StopAmbientSound()
    {
        // Fades the volume to zero over 0.3 seconds without calling Stop, so the source keeps
        // playing silently.
        LeanTween.value(gameObject, ambientVol, 0f, 0.3f).setOnUpdate(UpdateVolume);
    }

    public void PauseAmbientSound()
    {
        bgSource.Pause();
    }

    /// <summary>
    /// Receives each tween step as the music volume.
    /// </summary>
    void UpdateVolume(float value)
    {
        bgSource.volume = value;
    }

    public void PlayPageTurn()
    {
        pageTurn.Play();
    }

    public void PlaySelection()
    {
        playSelection.Play();
    }
    public void RewindSelect()
    {
        rewindSelect.Play();
    }
    public void StopPause()
    {
        stopPause.Play();
    }


    /// <summary>
    /// Mute state is kept only in memory and is not saved.
    /// </summary>
    public bool AMBIENT_SOUND_MUTE
    {
        get {
            return ambientSound;
        }
        set
        {
            ambientSound = value;
            bgSource.mute = ambientSound;
        }
    }

    public bool CLIP_SOUND_MUTE
    {
        get
        {
            return clipSound;
        }
        set
        {
            clipSound = value;
            clipSource.mute = clipSound;
        }
    }


    public float AMB_VOL
    {
        get
        {
            return ambientVol;
        }
        set
        {
            ambientVol = value;
            bgSource.volume = ambientVol;
            PlayerPrefs.SetFloat(Constants.AMB_VOL, ambientVol);
        }
    }
    public float CLIP_VOL
    {
        get
        {
            return clipVol;
        }
        // One clip volume drives the clip source and all four inspector sources, which must be
        // assigned before Start.
        set
        {
            clipVol = value;
            clipSource.volume = clipVol;
            pageTurn.volume = clipVol;
            playSelection.volume = clipVol;
            rewindSelect.volume = clipVol;
            stopPause.volume = clipVol;
            PlayerPrefs.SetFloat(Constants.CLIP_VOL, clipVol);
        }
    }




}
