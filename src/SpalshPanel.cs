using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In the spalsh panel, the initialization call is given to the Data Manager and the book panel.
/// This panel then hands over to the book panel and notifies the Android interface that the game started.
/// </summary>
public class SpalshPanel : MonoBehaviour
{
    //This method intializes the Data manager and the book panel, then switches over to the book panel
    public void Init()
    {
        // Must run before bookPanel.Init, whose setStoryPages reads DataManager stories, sprites
        // and config.
        DataManager.INSTANCE.init();
        GameManager.INSTANCE.bookPanel.Init();
        // The panel switch waits for a later LeanTween update, so OnGameStart is sent first.
        LeanTween.delayedCall(0f, () =>
            {
                GameManager.INSTANCE.bookPanel.Enable();
                Disable();
            }
        );
        AndroidInterface.INSTANCE.OnGameStart();
    }
    //Enable the panel
    public void Enable()
    {
        gameObject.SetActive(true);
    }

    //Disable the panel
    public void Disable()
    {
        // The battery icon becomes visible only once the splash is hidden.
        BatteryIndicator._instance.batteryIcon.SetActive(true);
        gameObject.SetActive(false);
    }
}
