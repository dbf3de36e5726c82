/*
 * A slide-in message popup. Init sets the title and message, Enable shows it and tweens it to y 0,
 * and OnOk tweens it back up to y 500 without deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {
    public Text topStrip;
    public Text messageStrip;

    public void Init(string top,  string message) {
        topStrip.text = top;
        messageStrip.text = message;
    }

    public void Enable() {
        gameObject.SetActive(true);
        LeanTween.moveY(GetComponent<RectTransform>(), 0, 0.4f).setEase(LeanTweenType.easeOutBack);
    }

    public void Disable() {

    }

    public void OnOk() {
        LeanTween.moveY(GetComponent<RectTransform>(), 500, 0.4f).setEase(LeanTweenType.easeInBack);
    }


}
