/*
 * Checks the language and audio settings. Tab on Home switches language, the choice survives a
 * restart, and the HUD's sixth button switches back. The music slider sets a volume that a restart
 * restores, PlayMusic and StopMusic fade over about a second, and the Home sound panel sets the
 * sound volume.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Play
{
    [Fact]
    public void J4_TabOnHomeSwitchesTheLanguageAndItIsRemembered()
    {
        Frames(1);
        Game.Instance.FirstLoadGame = false;
        ToHome();
        var title = GameObject.Find("Title").GetComponent<Text>();
        var img = GameObject.Find("LanguageImg").GetComponent<Image>();
        Assert.Equal("敬请期待", title.text);
        Assert.Equal("L0Sprite_0", img.sprite.name);

        // Tab switches the title text and the LanguageImg sprite together with the language type.
        Press(KeyCode.Tab);
        Assert.Equal("英文", Game.Instance.GetLanguageType());
        Assert.Equal("Stay tuned", title.text);
        Assert.Equal("L0Sprite_1", img.sprite.name);

        Restart();
        Frames(1);
        Assert.Equal("英文", Game.Instance.GetLanguageType());
        // GetLanguageText returns the key itself when the key is unknown.
        Assert.Equal("Cancel", Game.Instance.GetLanguageText("Cancel"));
        Assert.Equal("NoSuchKey", Game.Instance.GetLanguageText("NoSuchKey"));

        // The HUD's sixth button switches the language back.
        Click(HUDControl.Instance.Btns[5].GetComponent<Button>());
        Assert.Equal("中文", Game.Instance.GetLanguageType());
    }

    [Fact]
    public void J5_TheMusicSliderSetsTheVolumeWhichANewGameRestores()
    {
        // Two frames let AudioControl start, with music at 1 and sound at 0.5 by default. Setting
        // the slider changes the Audio_Music volume at once.
        Frames(2);
        var audio = AudioControl.Instance;
        Assert.Equal(1f, audio.BgmVolume);
        Assert.Equal(0.5f, audio.Audio_Sound.volume);
        audio.Slider_Music.value = 0.4f;
        Assert.Equal(0.4f, audio.Audio_Music.volume);

        // After Restart, BgmVolume and the slider both read 0.4 again.
        Restart();
        Frames(2);
        Assert.Equal(0.4f, AudioControl.Instance.BgmVolume);
        Assert.Equal(0.4f, AudioControl.Instance.Slider_Music.value);
    }

    [Fact]
    public void J5_PlayMusicFadesInAndStopMusicFadesOut()
    {
        Frames(2);
        var audio = AudioControl.Instance;
        audio.Slider_Music.value = 0.5f;
        // With the slider at 0.5, the volume sits between 0.05 and 0.35 two frames in and reaches
        // 0.5 after a second. StopMusic falls the same way, and playback stops within a second.
        audio.PlayMusic("bgm_banzhuo");
        Assert.Equal("bgm_banzhuo", audio.Audio_Music.clip.name);
        Assert.True(audio.Audio_Music.isPlaying);
        Frames(2);
        Assert.InRange(audio.Audio_Music.volume, 0.05f, 0.35f);
        Run(1f);
        Assert.Equal(0.5f, audio.Audio_Music.volume);

        audio.StopMusic();
        Frames(2);
        Assert.InRange(audio.Audio_Music.volume, 0.15f, 0.45f);
        Run(1f);
        Assert.False(audio.Audio_Music.isPlaying);
    }

    [Fact]
    public void J5_TheHomeSoundPanelSlidersSetTheVolumes()
    {
        Frames(1);
        Game.Instance.FirstLoadGame = false;
        ToHome();
        Click(Scenes.Home.ShowSoundPanelBtn);
        Assert.True(Scenes.Home.SoundPanel.activeSelf);
        // Slider_Sound sets the Audio_Sound volume and stores it under SoundVolumn.
        Scenes.Home.Slider_Sound.value = 0.2f;
        Assert.Equal(0.2f, AudioControl.Instance.Audio_Sound.volume);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("SoundVolumn"));
        Click(Scenes.Home.CloseSoundPanelBtn);
        Assert.False(Scenes.Home.SoundPanel.activeSelf);
    }
}
