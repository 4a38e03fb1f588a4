/*
 * Plays background music and sound effects through two AudioSources, and keeps volume and on/off
 * settings in PlayerPrefs. Init must run first: it hands over both sources, loads the stored
 * settings and starts the "background" clip. The volume setters and SetMusicOn use the sources
 * directly, and clips given by name are loaded from Resources under "Sound/".
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    #region 变量
    public const string MusicVolumeKey = "MusicVolume";
    public const string SoundVolumeKey = "SoundVolume";

    private static SoundManager _instance;

    /// <summary>
    /// 音乐资源
    /// </summary>
    private AudioSource m_MusicSoure;
    /// <summary>
    /// 音效资源
    /// </summary>
    private AudioSource m_SoundSoure;

    public AudioClip bgMusic;
    public AudioClip bgSound;

    float m_MusicVolume = 1.0f;
    float m_SoundVolume = 1.0f;

    /// <summary>
    /// Effects switch: -1 means off and any other value means on. It is loaded from "EfSound" with
    /// a default of 1.
    /// </summary>
    private int EfSound=1;
    public readonly object _lock = new object();
    #endregion
    public static SoundManager Instance
    {

        get { return _instance; }
    }

    private void Awake()
    {
        // The first instance keeps the slot; a later SoundManager does not replace it.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
       
    }

    public float MusicVolume
    {
        get
        {
            return m_MusicVolume;
        }
        set
        {
            m_MusicVolume = value;
            // Also writes the value to PlayerPrefs, so every set is saved.
            ChangeMusicVolume(value);
        }
    }

    public float SoundVolume
    {
        get
        {
            return m_SoundVolume;
        }
        set
        {
            m_SoundVolume = value;
            ChangeSoundVolume(value);
        }
    }

    /// <summary>
    /// 初始化SoundManager
    /// </summary>
    public void Init(AudioSource music, AudioSource sound)
    {
        m_MusicSoure = music;
        m_SoundSoure = sound;
        EfSound = PlayerPrefs.GetInt("EfSound", 1);
        // The finally block starts the music even if the fallback in the catch also throws, for
        // example when music is null. That exception then still leaves Init before the effect
        // volume is set.
        try
        {
            float musicvolume;
            try
            {
                musicvolume = PlayerPrefs.GetFloat(MusicVolumeKey, 1.0f);
                MusicVolume = musicvolume;
            }
            catch (System.Exception)
            {
                musicvolume = 1.0f;
                MusicVolume = musicvolume;
            }
        }
        finally
        {
            PlayMusic("background");
        }
        
        float soundvolume;
        try
        {
            soundvolume = PlayerPrefs.GetFloat(SoundVolumeKey, 1.0f);
            SoundVolume = soundvolume;
        }
        catch (System.Exception)
        {
            soundvolume = 1.0f;
            SoundVolume = soundvolume;
        }
        
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="music">音乐名称</param>
    public void PlayMusic(string music)
    {
        AudioClip audio = Resources.Load<AudioClip>("Sound/" + music);
        PlayMusic(audio);
    }
    public void PlayMusic(AudioClip music)
    {
        if (m_MusicSoure == null)
        {
            Debug.LogWarning("没找到音乐源");
            return;
        }
        m_MusicSoure.Stop();
        m_MusicSoure.clip = music;
        m_MusicSoure.loop = true;
        // GetInt returns 0 when "BgSound" was never stored, so music plays unless it was switched
        // off.
        if (PlayerPrefs.GetInt("BgSound") != -1) m_MusicSoure.Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="sound">音效名</param>
    public void PlaySound(string sound)
    {
        AudioClip audio = Resources.Load<AudioClip>("Sound/" + sound);
        PlaySound(audio);
    }

    public void PlaySound(AudioClip sound)
    {
        if (m_SoundSoure == null)
        {         
            Debug.LogWarning("没找到音效源");
            return;
        }
        // The source is stopped before the switch check, so with effects off a call still cuts the
        // effect already playing. Because there is only one source, each new effect ends the
        // previous one.
        m_SoundSoure.Stop();
        if (EfSound == -1) return;
        m_SoundSoure.clip = sound;
        m_SoundSoure.loop = false;
        m_SoundSoure.Play();
    }

    /// <summary>
    /// 音乐开关：存 BgSound（关 -1，开 1），关则停止背景音乐，开则再播放
    /// </summary>
    public void SetMusicOn(bool on)
    {
        PlayerPrefs.SetInt("BgSound", on ? 1 : -1);
        if (on) m_MusicSoure.Play(); else m_MusicSoure.Stop();
    }

    /// <summary>
    /// 音效开关：存 EfSound（关 -1，开 1），关则不再播放音效
    /// </summary>
    public void SetSoundOn(bool on)
    {
        EfSound = on ? 1 : -1;
        PlayerPrefs.SetInt("EfSound", EfSound);
    }

    private void ChangeMusicVolume(float volume)
    {
        m_MusicSoure.volume = volume;
        PlayerPrefs.SetFloat(MusicVolumeKey, volume);
    }

    private void ChangeSoundVolume(float volume)
    {
        m_SoundSoure.volume = volume;
        PlayerPrefs.SetFloat(SoundVolumeKey, volume);

    }

    /// <summary>
    /// 播放按钮点击音效
    /// </summary>
    public void PlayButtonSound()
    {
		PlaySound("Button");
    }

    public void PlayMoPaiSound(string sound)
    {
        AudioClip audio = Resources.Load<AudioClip>("Sound/" + sound);
        if (audio != null && EfSound != -1)
        {
            // Played through NGUITools instead of m_SoundSoure, so these effects overlap regular
            // effects and use the stored effect volume.
            NGUITools.PlaySound(audio, m_SoundVolume);
        }
    }
}
