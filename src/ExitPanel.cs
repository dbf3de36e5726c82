/*
 * Drives the quit-confirmation panel. Enable marks the exit screen as current, plays the quit
 * expression and shows the panel. OnNo goes back to the book screen, and OnYes speaks a farewell
 * and quits one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPanel : MonoBehaviour {
    public Button yes;
    public Button no;

    public void Init() {

    }

    public void Enable() {
        GameManager.INSTANCE.CURRRENT_SCREEN = SCREEN.EXIT_SCREEN;
        AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.quitGame.text);
        SoundManager.INSTANCE.PlaySelection();
        gameObject.SetActive(true);
    }

    public void Disable() {
        GameManager.INSTANCE.CURRRENT_SCREEN = SCREEN.BOOK_SCREEN;
        GameManager.INSTANCE.bookPanel.setStoryPages();
        SoundManager.INSTANCE.PlaySelection();
        gameObject.SetActive(false);
    }

    public void OnYes() {
        // Both buttons are locked first, so a second tap during the one-second wait cannot start
        // another exit or go back to the book.
        yes.interactable = false;
        no.interactable = false;

        AndroidInterface.INSTANCE.SpeakTTS("Come back soon..");
        LeanTween.delayedCall(1f, delegate { //Making user feel as if we are playing the file here instead of directly exiting
            AndroidInterface.INSTANCE.OnGameEnd();
            Application.Quit();
        });
    }
    public void OnNo() {
        Disable();
    }
}
