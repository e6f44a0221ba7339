/*
 * Plays background music and sound effects from clips loaded under Resources/Audio. It keeps two
 * volume sliders, two AudioSources and saved PlayerPrefs values in step. Awake publishes the
 * single Instance, and Start wires the sliders, builds the clip dictionary and applies saved
 * volumes. Music changes fade in and out with InvokeRepeating ticks of 0.1 seconds.
 * ChangeMusicVolumn is the one place that writes the slider, source, BgmVolume and saved value
 * together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;
    public Slider Slider_Music;
    public Slider Slider_Sound;
    public float BgmVolume = 1;
    public float SoundVolume = 1;
    [Header("BGM音源")]
    public AudioSource Audio_Music;
    [Header("音效音源")]
    public AudioSource Audio_Sound;
    private string Current_Music;
    private float StopMusicVolume;
    private float PlayMusicVolume;
    //缓存声音的字典
    private Dictionary<string, AudioClip> _soundDictionary;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        Slider_Music.onValueChanged.AddListener(ChangeMusicVolumn);
        Slider_Sound.onValueChanged.AddListener(ChangeSoundVolumn);
        LoadAllAudio();
        // Defaults when nothing is saved: music 1, sounds 0.5.
        float Music = 1;
        float Sound = 0.5f;
        if (PlayerPrefs.HasKey("MusicVolumn"))
        {
            Music = PlayerPrefs.GetFloat("MusicVolumn");
        }
        if (PlayerPrefs.HasKey("SoundVolumn"))
        {
            Sound = PlayerPrefs.GetFloat("SoundVolumn");
        }
        ChangeMusicVolumn(Music);
        ChangeSoundVolumn(Sound);
        Slider_Music.value = Music;
        Slider_Sound.value = Sound;
    }

    /// <summary>
    /// 加载所有的音效
    /// </summary>
    private void LoadAllAudio()
    {
        _soundDictionary = new Dictionary<string, AudioClip>();
        var audioClips = Resources.LoadAll<AudioClip>("Audio");
        foreach (var item in audioClips)
        {
            // Keyed by clip name, so PlayMusic and PlaySound take the clip name, not a path;
            // Dictionary.Add throws if two clips share a name.
            _soundDictionary.Add(item.name, item);
        }
    }
    public void ChangeMusicVolumn(float value)
    {
        Slider_Music.value = value;
        Audio_Music.volume = value;
        BgmVolume = value;
        PlayerPrefs.SetFloat("MusicVolumn", value);

    }
    public void ChangeSoundVolumn(float value)
    {
        Slider_Sound.value = value;
        Audio_Sound.volume = value;
        SoundVolume = value;
        PlayerPrefs.SetFloat("SoundVolumn", value);
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="Path">路径</param>
    public void PlayMusic(string Path)
    {
        // Asking for the track already playing does nothing, so its fade-in is not restarted.
        if (Path == Instance.Current_Music)
        {
            return;
        }
        Instance.Current_Music = Path;
        // Stops the old clip and cancels any fade-out before the new clip starts; the volume it
        // restores is overwritten by the zero set just below.
        ClearStopMusicChange();
        PlayMusicVolume = 0;
        var _audio = _soundDictionary[Path];
        Audio_Music.clip = _audio;
        Audio_Music.Play();
        Audio_Music.volume = PlayMusicVolume;
        CancelInvoke("PlayMusicChange");
        InvokeRepeating("PlayMusicChange", 0, 0.1f);
    }

    private void PlayMusicChange()
    {
        PlayMusicVolume += 0.1f;
        Audio_Music.volume = PlayMusicVolume;
        // Example: BgmVolume 0.35 steps through 0.1, 0.2, 0.3 and 0.4, then snaps back to 0.35 in
        // the same tick.
        if (PlayMusicVolume >= BgmVolume)
        {
            CancelInvoke("PlayMusicChange");
            ChangeMusicVolumn(BgmVolume);
        }
    }

    public void StopMusic()
    {
        // Clearing the current track lets PlayMusic start the same clip again later.
        Current_Music = null;
        StopMusicVolume = BgmVolume;
        InvokeRepeating("StopMusicChange", 0, 0.1f);
    }
    private void StopMusicChange()
    {
        StopMusicVolume -= 0.1f;
        Audio_Music.volume = StopMusicVolume;
        if (StopMusicVolume <= 0)
        {
            ClearStopMusicChange();
        }
    }
    private void ClearStopMusicChange()
    {
        Audio_Music.Stop();
        CancelInvoke("StopMusicChange");
        // Puts the source back at BgmVolume once the fade-out has stopped playback.
        ChangeMusicVolumn(BgmVolume);
    }
    public void PlaySound(string Path)
    {
        var _audio = _soundDictionary[Path];
        Audio_Sound.PlayOneShot(_audio);
    }

    public void PlaySound(AudioClip _audio)
    {
        Audio_Sound.PlayOneShot(_audio);
    }

    public void StopSound()
    {
        Audio_Sound.Stop();
    }
}
