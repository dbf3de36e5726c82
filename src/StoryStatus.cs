/*
 * Toggles a story's lock and complete badges. The enable methods show one badge without hiding the
 * other, so call DisableAll first to show just one.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryStatus : MonoBehaviour {
    public Image lockImage;
    public Image completeImage;

    public void DisableAll() {
        lockImage.gameObject.SetActive(false);
        completeImage.gameObject.SetActive(false);
    }
    public void EnableLock() {
        lockImage.gameObject.SetActive(true);
    }
    public void EnableComplete() {
        completeImage.gameObject.SetActive(true);
    }
}
