/*
 * Checks that a start keeping never-set prefs uses 0.75 music and 1 effects. Slider values from
 * one run come back in the next, and the effects value sets the close-click sound's volume.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    [Fact]
    public void SavedVolumesComeBackAtTheNextStartAndDefaultsUntilThen()
    {
        Game.Start();
        Game.Start(true);
        Assert.Equal(0.75f, SoundManager.INSTANCE.AMB_VOL);
        Assert.Equal(1f, SoundManager.INSTANCE.CLIP_VOL);
        Game.Do("click Settings");
        Game.Do("slide MusicSlider 0.4");
        Game.Do("slide EffectsSlider 0.2");
        Game.Start(true);
        Game.Do("click Settings");
        Assert.Equal(0.4f, Game.Find<Slider>("MusicSlider").value);
        Assert.Equal(0.2f, Game.Find<Slider>("EffectsSlider").value);
        Game.Output();
        Game.Do("click SettingsClose");
        Assert.Contains("[sound] Play,Selection_SFX_Converted_Compressed at volume 0.2", Game.Output());
    }
}
