/*
 * Runs the story reading screen. It shows one paragraph at a time, indexed by seekCount into
 * DataManager.INSTANCE.STORY, and hands it to TTSManager for speech. Button interactable states
 * are kept in step with speech events. InitPanel subscribes to TTSManager and AndroidInterface
 * events and speaks the title, and Disable removes those handlers, so each InitPanel must be
 * paired with Disable (via OnCLose) or every handler fires twice. Page turns run the curl
 * animation and, after 0.3 s, change seekCount and call SetStory. When a paragraph finishes
 * speaking, ParaCompleted advances and plays on until the last paragraph, then reports completion
 * to analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine.Events;

public class StoryPanel : MonoBehaviour
{

    public PageCurl pageCurl;
    public Text title;
    public Text storyText;
    public Text storyTextOverlay;
    public Button nextButton;
    public Button backButton;
    public Button playButton;
    public Button stopButton;
    public Button pauseButton;
    public Image storyImage;

    /// <summary>
    /// Index of the current paragraph in STORY. It is kept within 0..Count-1 because SetButtonState
    /// disables back at 0 and next at the last index, and ParaCompleted only advances below the
    /// last.
    /// </summary>
    int seekCount;


    string[] paragraph;
    string[] ttsSentence;

    IEnumerator coroutine;
    bool isStop;
    bool isPause;
    bool isStoryComplete;
    /// <summary>
    /// Set to true by SentenceCompleted and to false by SpeakStarted. StopMain reads it to decide
    /// whether play can be re-enabled at once.
    /// </summary>
    bool sentenceComplete;

    /// <summary>
    /// Set just before the title is spoken so that TitleSpeakComplete reacts only to that
    /// completion and not to later ones.
    /// </summary>
    public bool isTitleSpeak;

    int count = -1;

    StringBuilder textString = new StringBuilder();

    public void InitPanel()
    {
        GameManager.INSTANCE.CURRRENT_SCREEN = SCREEN.STORY_SCREEN;

       seekCount = 0;

        SetStory();

        title.text = DataManager.INSTANCE.STORY_NAME;
        // The story name must be a key in GRID_SPRITE, because the dictionary indexer throws for a
        // missing key.
        storyImage.overrideSprite = DataManager.INSTANCE.GRID_SPRITE[title.text];
 
        TTSManager.INSTANCE.paraCompleted += ParaCompleted;
        TTSManager.INSTANCE.sentenceCompleted += SentenceCompleted;
        TTSManager.INSTANCE.currentSentence += ToggleCurrentSentence;
        TTSManager.INSTANCE.ttsStop += OnStoryStop;

        AndroidInterface.INSTANCE.TTSstarted += SpeakStarted;

        AndroidInterface.INSTANCE.TTScomplete += TitleSpeakComplete;

        isStoryComplete = false;

        // ToggleButtons with stop false also runs SetButtonState. For example, at seekCount 0 of a
        // 5-paragraph story this turns next back on, so the following line locks it again until
        // the title has been spoken.
        ToggleButtons(false, false, false, false, false);
        nextButton.interactable = false;

        // The flag is set inside the delayed call, immediately before speaking, so
        // TitleSpeakComplete only acts on the completion of this speech.
        LeanTween.delayedCall(0.1f, delegate
        {
            isTitleSpeak = true;
            AndroidInterface.INSTANCE.SpeakTTS(title.text);
        });

        // Next and back stay hidden unless CheckStoryFlag is true. ParaCompleted shows them once
        // the book has been finished with the flag set.
        nextButton.gameObject.SetActive(DataManager.INSTANCE.CheckStoryFlag());
        backButton.gameObject.SetActive(DataManager.INSTANCE.CheckStoryFlag());
    }

    public void Back()
    {
        SoundManager.INSTANCE.PlayPageTurn();

        storyText.text = string.Empty;

        pageCurl.BackPageCurl();

        // Back is locked during the 0.3 s curl so repeated taps cannot step past index 0. SetStory
        // re-enables it through SetButtonState only when play is available.
        backButton.interactable = false;

        ResetTextOverlay();

        StartCoroutine(BackMain());
    }

    /// <summary>
    /// The paragraph changes 0.3 s into the curl, partway through the animation. There is no lower
    /// clamp here; the disabled back button at index 0 is what prevents going below it.
    /// </summary>
    IEnumerator BackMain()
    {
        yield return new WaitForSeconds(0.3f);

        seekCount--;

        SetStory();
    }


    public void Forward()
    {
        SoundManager.INSTANCE.PlayPageTurn();

        storyText.text = string.Empty;

        pageCurl.FrontPageCurl();

        nextButton.interactable = false;

        ResetTextOverlay();

        StartCoroutine(ForwardMain());
    }

    IEnumerator ForwardMain()
    {
        yield return new WaitForSeconds(0.3f);

        seekCount++;

        SetStory();
    }

    public void Stop()
    {
        SoundManager.INSTANCE.StopPause();

        AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.stable.text);

		StopMain ();
    }

	/// <summary>
	/// If speech is mid-sentence, play and pause stay locked until TTSManager raises ttsStop, whose
	/// handler OnStoryStop unlocks play, next and back. Otherwise play is re-enabled immediately.
	/// </summary>
	void StopMain()
	{
		if (!sentenceComplete) {
			
			playButton.interactable = false;
			pauseButton.interactable = false;
		} else {
			playButton.interactable = true;
			SetButtonState ();
		}

		stopButton.interactable = false;

		StopTTS ();
	}

    public void Play()
    {
        SoundManager.INSTANCE.PlaySelection();
        AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.breath.text);
        // Clearing both TTSManager flags makes PlayMain take its speaking branch on this path.
        TTSManager.INSTANCE.isPause = false;
        TTSManager.INSTANCE.isStop = false;
        PlayMain();
    }

    /// <summary>
    /// Also called through Invoke from ParaCompleted, where the flags may still be set. For
    /// example, after a pause isPause is true, so play and stop are enabled and nothing is spoken.
    /// </summary>
    void PlayMain()
    {
        if (TTSManager.INSTANCE.isStop)
        {
            // Argument order is play, stop, pause, forward, back.
            ToggleButtons(true, false, false, true, true);
        }
        else if (TTSManager.INSTANCE.isPause)
        {
            ToggleButtons(true, true, false, false, false); 
        }
        else
        {
            ToggleButtons(false, true, true, false, false);
            PlayTTS();    
        }
    }

    public void Pause()
    {
        SoundManager.INSTANCE.StopPause();

        // Kept locally so that SentenceCompleted, once the current sentence ends, enables play and
        // stop.
        isPause = true;

        pauseButton.interactable = false;
        stopButton.interactable = false;

        AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.stable.text);

        PauseTTS();
    }

    void SetStory()
    {
        ResetTextOverlay();

        storyText.text = DataManager.INSTANCE.STORY[seekCount].paragraph;

        string[] temp = storyText.text.Split(' ');

        for (int i = 0; i < temp.Length; i++)
        { 

			if (DataManager.INSTANCE.WRONG_TO_REPLACE.ContainsKey(temp[i].Trim ()))
            {
                temp[i] = DataManager.INSTANCE.WRONG_TO_REPLACE[temp[i].Trim ()];
            }
        }

        string str = string.Join(" ", temp);

        TTSManager.INSTANCE.SetTTSPara(str, storyText.text);

        // Next and back are refreshed only when play is available, so an automatic advance during
        // playback leaves them as they are.
        if (playButton.interactable)
        {
            SetButtonState();
        }
            
        // The expression file is named by the frame's image field under Resources/Expressions. If
        // it exists, it is played, followed by the yaw expression. If it is missing, nothing
        // plays.
        LeanTween.delayedCall(0.1f, delegate { 
            
            TextAsset expression = Resources.Load("Expressions/" + DataManager.INSTANCE.STORY[seekCount].image, typeof(TextAsset)) as TextAsset;

            if (expression != null)
            {
                AndroidInterface.INSTANCE.ExpressionPlay(expression.text);
                AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.yaw.text);
            }
        });
    }

    /// <summary>
    /// Same expression playback as in SetStory, but loading through Resources.LoadAsync and
    /// continuing once the request completes.
    /// </summary>
    IEnumerator LoadResourceAsync(string path)
    {
        ResourceRequest request = Resources.LoadAsync(path , typeof(TextAsset));

        yield return request;

        print("resource load " + request.asset.name);

        TextAsset expression = request.asset as TextAsset;

        if (expression != null)
        {
            AndroidInterface.INSTANCE.ExpressionPlay(expression.text);
            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.yaw.text);
        }
    }

    void PlayTTS()
    {
        LeanTween.delayedCall(0.3f, delegate { 

            TTSManager.INSTANCE.SpeakTTS();
        });
    }

    /// <summary>
    /// Replaces the overlay with the sentence TTSManager reports as current, drawn over storyText.
    /// </summary>
    void ToggleCurrentSentence(StringBuilder sentence)
    {
        storyTextOverlay.text = sentence.ToString();
    }
        
    void StopTTS()
    {
        ResetTextOverlay();

        TTSManager.INSTANCE.StopTTS();
    }

    void PauseTTS()
    {
        TTSManager.INSTANCE.PauseTTS();
    }

    void SetButtonState()
    {
        print("Setting button state " + seekCount);

        if (seekCount == 0)
        {
            backButton.interactable = false;
        }
        else
        {
            backButton.interactable = true;
        }

        // For a one-paragraph story, index 0 is both the first and the last, so next and back are
        // both disabled.
        if (seekCount == DataManager.INSTANCE.STORY.Count - 1)
        {
            nextButton.interactable = false;
        }
        else
        {
            nextButton.interactable = true;
        }       
    }

    public void Enable()
    {
        gameObject.SetActive(true);

        ToggleButtons(false, false, false, false, false);
    }

    public void Disable()
    {
        TTSManager.INSTANCE.paraCompleted -= ParaCompleted;
        TTSManager.INSTANCE.sentenceCompleted -= SentenceCompleted;
        TTSManager.INSTANCE.currentSentence -= ToggleCurrentSentence;

        AndroidInterface.INSTANCE.TTSstarted -= SpeakStarted;
        TTSManager.INSTANCE.ttsStop -= OnStoryStop;

        AndroidInterface.INSTANCE.TTScomplete -= TitleSpeakComplete;

        gameObject.SetActive(false);
    }

    public void OnCLose()
    {
        Disable();
		StopMain();
		AndroidInterface.INSTANCE.StopTTS ();


        SoundManager.INSTANCE.PlaySelection();

        GameManager.INSTANCE.bookPanel.Enable();
        GameManager.INSTANCE.bookPanel.setStoryPages();

       if(!isStoryComplete)
            FAnalytics.INSTANCE.InCompleteStory(DataManager.INSTANCE.STORY_NAME);  

        pageCurl.StopPageCurl();

        AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.stable.text);
      
    }

    void ResetTextOverlay()
    {
        storyTextOverlay.text = string.Empty;
        textString.Remove(0, textString.Length);
    }

    void ToggleButtons(bool play, bool stop, bool pause, bool forward, bool back)
    {     
        playButton.interactable = play;
        stopButton.interactable = stop;
        pauseButton.interactable = pause;
        nextButton.interactable = forward;
        backButton.interactable = back;

        // When nothing is playing, next and back are overwritten by SetButtonState according to
        // position. For example, (true,false,false,true,true) on the last page still leaves next
        // disabled.
        if (!stop)
        {
            SetButtonState();
        }
    }

    /// <summary>
    /// Sets the components' enabled flag instead of interactable, which also stops them from
    /// drawing.
    /// </summary>
    void ToggleForwardBack(bool forward, bool back, bool play)
    {
        nextButton.enabled = forward;
        backButton.enabled = back;
        playButton.enabled = play;
    }

    void TitleSpeakComplete(AndroidUnityData pdata)
    {
        // TTScomplete fires for any AndroidInterface speech, so the flag limits this to the title.
        if (isTitleSpeak)
        {
            print("Title speak complete");

            isTitleSpeak = false;

            ToggleButtons(true, false, false, true, true);      
        }
    }

    public void ParaCompleted()
    {
        print("para completed " + seekCount + " " + DataManager.INSTANCE.STORY.Count);    

        if (seekCount < DataManager.INSTANCE.STORY.Count - 1)
        { 
            ResetTextOverlay();
            Forward();
            // Timing: Forward sets the next paragraph after 0.3 s, PlayMain runs at 0.5 s, and
            // PlayTTS waits another 0.3 s, so speech starts about 0.8 s later on the new text.
            Invoke("PlayMain", 0.5f);

            // seekCount still holds the paragraph just finished, because ForwardMain increments it
            // later. With 5 paragraphs, this fires when index 3 finishes and the last page is
            // opened.
            if (seekCount == DataManager.INSTANCE.STORY.Count - 2)
            {
                DataManager.INSTANCE.CheckSetComplete();      
            }
        }
        else
        {
            
            print("Book completed");
            
            ToggleButtons(true, false, false, true, true);   

            if (DataManager.INSTANCE.CheckStoryFlag()  )
            {
                nextButton.gameObject.SetActive(true);
                backButton.gameObject.SetActive(true);
            }
               
            FAnalytics.INSTANCE.FirstSessionEvent();
            FAnalytics.INSTANCE.StoryCount();
            // Reports StoryCompleted at most once per InitPanel. The other analytics calls run
            // each time the last paragraph finishes.
            if(!isStoryComplete)
            {
                isStoryComplete = true;

                FAnalytics.INSTANCE.StoryCompleted(DataManager.INSTANCE.STORY_NAME);  
            }                 
            FAnalytics.INSTANCE.CompletedSessions();                     
        }
    }

    /// <summary>
    /// Runs when a sentence ends. It records the sentence as complete and, if Pause was pressed,
    /// applies the paused button state.
    /// </summary>
    public void SentenceCompleted()
    {
        sentenceComplete = true;

        print("Sentence completed");

        if (isPause)
        {
            isPause = false;

            ToggleButtons(true, true, false, false, false);
        }
    }

    public void SpeakStarted()
    {
        sentenceComplete = false;

    }

    public void OnStoryStop()
    {
        ToggleButtons(true, false, false, true, true);
    }

    /// <summary>
    /// Loads a sprite by resource path asynchronously and assigns it to the story image once the
    /// request finishes.
    /// </summary>
    IEnumerator LoadStoryImage(string s)
    {
        ResourceRequest r = Resources.LoadAsync(s);

        print(r.asset);
        yield return r;

        storyImage.overrideSprite = r.asset as Sprite;



    }

}
