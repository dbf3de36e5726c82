/*
 * Splits a paragraph into sentences and speaks them one at a time through the Android
 * text-to-speech bridge, while building the on-screen text sentence by sentence. SetTTSPara
 * prepares two parallel sentence lists, one of spoken text and one of overlay text. SpeakTTS sends
 * one sentence, and the bridge's completion event calls SentenceComplete, which advances the count
 * and schedules the next SpeakTTS. Past the last sentence, the overlay is cleared and
 * paraCompleted fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class TTSManager : MonoBehaviour {

    private static TTSManager instance;
    List<string> para;
    List<string> overlay;
    public string[] paragraf;

    private int count;
    private int sentences;
    string newLineChar = "A#";
    string tabChar = "B#";

    /// <summary>
    /// Splits after a period, question mark, exclamation mark or double quote followed by
    /// whitespace; the lookbehind keeps the punctuation on the sentence. "Hi. Bye!" gives "Hi." and
    /// "Bye!".
    /// </summary>
    string splitPattern = "(?<=[\\.\\?\\!\"])\\s+";

    public delegate void ParaSpeakCompleted();
    public delegate void SentenceCompleted();
    public delegate void BookCompleted();
    public delegate void PauseSpeech();
    public delegate void SentenceSpeaking(StringBuilder sentence);
    public delegate void TTSStop();


    public ParaSpeakCompleted paraCompleted;
    public SentenceCompleted sentenceCompleted;
    public BookCompleted bookCompleted;
    public SentenceSpeaking currentSentence;
    public TTSStop ttsStop;

    [HideInInspector]
    public bool isPause;
    [HideInInspector]
    public bool isStop;

    StringBuilder overSent = new StringBuilder(string.Empty);

    public static TTSManager INSTANCE
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TTSManager)) as TTSManager;
                if (instance == null)
                {
                    GameObject go = new GameObject("TTSManager");
                    instance = go.AddComponent<TTSManager>();
                }
            }
            return instance;
        }
    }

    void OnEnable()
    {
        AndroidInterface.INSTANCE.TTScomplete += SentenceComplete;
        // Attaching empty handlers keeps these delegates non-null, so invoking them cannot throw;
        // currentSentence and bookCompleted get no handler here and need a listener before use.
        paraCompleted += HandleParaSpeakCompleted;
        ttsStop += HandleTTSStop;
        sentenceCompleted += HandleSentenceCompleted;
    }


    public void SetTTSPara(string paragraph, string overlayPara)
    {
        para = new List<string>();
        overlay = new List<string>();
        paragraf = Regex.Split(paragraph, splitPattern);
        // A space stays before each marker, so a sentence that ends at a line break or tab splits
        // here as it does in the spoken text.
        overlayPara = Regex.Replace(overlayPara, "\n", " " + newLineChar);
        overlayPara = Regex.Replace(overlayPara, "\t", " " + tabChar);
        string[] sentTSS = Regex.Split(paragraph, splitPattern);

        string[] sentOverlay = Regex.Split(overlayPara, splitPattern);

        for (int i = 0; i < sentTSS.Length; i++)
        {
            // Fragments of one character or less are dropped from both lists. SpeakTTS indexes
            // overlay with the spoken count, so the overlay needs at least as many sentences as
            // the spoken text.
            if (sentTSS[i].Length > 1 && sentTSS[i] != " ")
            {
                para.Add(sentTSS[i]);
            }
        }

        for (int i = 0; i < sentOverlay.Length; i++)
        {
            
            if (sentOverlay[i].Length > 1 && sentOverlay[i] != " ")
            { 
                overlay.Add(sentOverlay[i]);
            }
        }

        sentences = para.Count;

        count = 0;
    }

    public void SpeakTTS()
    {
       
        if (!isStop)
        {
            if (count < sentences)
            {
                // Angle-bracket tags are removed before speaking, and each ~ becomes the pause
                // markup passed to the engine.
                string text = Regex.Replace(para[count], @"<(.*?)>", string.Empty);
                text = Regex.Replace(text, @"~", "\\pau=700\\");
               
                AndroidInterface.INSTANCE.SpeakTTS(text);
                if (count == 0)
                {
                    // The overlay accumulates: the second sentence shows as the first, a space,
                    // and then the second.
                    overSent.Append(overlay[count]);
                    SendOverText(overSent);
                }
                else
                {
                    overSent.Append(" " + overlay[count]);
                    SendOverText(overSent);
                }
            }
            else
            {
                print("TTS para complete");

                count = 0;
                overSent = new StringBuilder(string.Empty);
                SendOverText(overSent);

                ParaComplete();

            }
        }
        
    }

    /// <summary>
    /// Only sets the flag: the sentence in progress finishes, and SentenceComplete then advances
    /// without scheduling the next one.
    /// </summary>
    public void PauseTTS()
    {
        print("Pause tts");
        isPause = true;
    }

    /// <summary>
    /// While isStop is true, SpeakTTS does nothing; nothing in this class sets it back to false.
    /// </summary>
    public void StopTTS()
    {
        print("stop tts");
        overSent = new StringBuilder(string.Empty);
        isStop = true;
        count = 0;
        AndroidInterface.INSTANCE.StopTTS();
    }

    public void SentenceComplete(AndroidUnityData audata)
    {
        // Completion events are ignored while the story panel speaks its title, so the title does
        // not advance the sentence count.
        if (!GameManager.INSTANCE.storyPanel.isTitleSpeak)
        {
            if (isStop)
            {
                ttsStop();
                count = 0;
            }
            else
            {
                count++;
                sentenceCompleted();
                if (!isPause)
                {
                    // Invoke calls SpeakTTS by name after 0.35 seconds, which leaves a gap between
                    // sentences.
                    Invoke("SpeakTTS", 0.35f);
                }

            }
        }
        
    }

    public void OnDisable()
    {
        AndroidInterface.INSTANCE.TTScomplete -= SentenceComplete;
    }

    public void BookComplete()
    {
        bookCompleted();
    }
	public void ParaComplete()
	{
		paraCompleted ();
	}
    void SendOverText(StringBuilder overText)
    {
        // StringBuilder.Replace changes the builder in place, so overSent itself has its markers
        // turned back into line breaks and tabs.
        overText = overText.Replace(newLineChar, "\n");
        overText = overText.Replace(tabChar, "\t");
        currentSentence(overText);
    }

    /// <summary>
    /// Takes the last space-separated word that contains $, strips an &amp;...$ prefix and any $,
    /// and plays that word as an effect after 0.2 seconds per word position. Example: "a b
    /// &amp;s$bell" plays bell after 0.4 seconds.
    /// </summary>
    void playBGSoundEffect(string sample)
    {
        float wait = 0.2f;
        int mul = 0;
        if (sample.Contains('$'))
        {
            string[] splits = sample.Split(' ');
            for (int i = 0; i < splits.Length; i++)
            {
                if (splits[i].Contains('$'))
                {
                    splits[i] = Regex.Replace(splits[i], @"\&(.*?)\$", string.Empty);
                    splits[i] = Regex.Replace(splits[i], @"\$", string.Empty);
                    Debug.Log("Playing Musiccc :" + splits[i]);
                    mul = i;
                }
            }

            LeanTween.delayedCall(wait * mul, () =>
            {
                SoundManager.INSTANCE.playEffect(splits[mul]);
            });
            
        }
    }


    void HandleSentenceCompleted()
    {
    }

    void HandleTTSStop()
    {
    }


    void HandleParaSpeakCompleted()
    {
    }



}
