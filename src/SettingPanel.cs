using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    public Slider ambSlider;
    public Slider clipSlider;

    public void Init()
    {
        // The sliders start from the current SoundManager levels. OnSettings calls this before
        // Enable.
        GameManager.INSTANCE.CURRRENT_SCREEN = SCREEN.SETTING_SCREEN;
        ambSlider.value = SoundManager.INSTANCE.AMB_VOL;
        clipSlider.value = SoundManager.INSTANCE.CLIP_VOL;
    }

    /// <summary>
    /// Close the Settings panel
    /// </summary>
    public void OnClose()
    {
        SoundManager.INSTANCE.PlaySelection();
        Disable();
    }

    /// <summary>
    /// Disable the settings panel
    /// </summary>
    public void Disable()
    {
        // Closing always returns the screen state to BOOK_SCREEN, which is the only place
        // OnSettings opens from.
        GameManager.INSTANCE.CURRRENT_SCREEN = SCREEN.BOOK_SCREEN;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Enable the settings panel
    /// </summary>
    public void Enable()
    {
        gameObject.SetActive(true);
    }

  /// <summary>
  /// Call back when the SFx slider value is changed
  /// Change the settings for the sound clips volume
  /// </summary>
  /// <param name="s">Value of the SFX Slider</param>
    public void OnSFXValue(Slider s)
    {
        // The value is passed through unchanged, so the volume range is the slider's own min and
        // max.
        SoundManager.INSTANCE.CLIP_VOL = s.value;
    }

    /// <summary>
    /// Call back when the music slider value is changed
    /// Change the settings for the music volume
    /// </summary>
    /// <param name="s">Music slider value</param>
    public void OnMusicValue(Slider s)
    {
        SoundManager.INSTANCE.AMB_VOL = s.value;
    }
}
