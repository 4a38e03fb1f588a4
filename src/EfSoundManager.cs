/*
 * Plays one sound effect at a time from Resources/Sound through an AudioSource found on this
 * object or its children, with the volume kept in PlayerPrefs under EFSoundVolume.
 */
using UnityEngine;

/// <summary>
/// 音效播放类
/// </summary>
public class EfSoundManager : MonoBehaviour
{
    private static EfSoundManager _instance;             //单例
    private AudioSource SoundContraller;                 //音效组件

    public static EfSoundManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // Overwritten by every instance that awakes, so the last one wins.
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        SoundContraller = GetComponentInChildren<AudioSource>();   //获取audiosource组件
    }

    void Update()
    {
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="source"></param>
    void PlaySound(AudioClip source)
    {
        if (source != null)
        {
            if (SoundContraller == null)
            {
                Debug.Log("未找到声音播放器");
                return;
            }
            // Stopping first cuts off any effect still playing, so a new effect always replaces
            // the old one.
            SoundContraller.Stop();                     //停止当前播放
            SoundContraller.clip = source;              //赋值声音
            SoundContraller.Play();                     //播放
            // Volume is read fresh on each play; when no key has been stored, GetFloat returns 0.
            SoundContraller.volume = PlayerPrefs.GetFloat("EFSoundVolume");   //获取存储的音效音量
        }
    }

    public void PlayEFSound(string sound)
    {
        // Resources.Load returns null for a missing name, which PlaySound then ignores.
        var data = Resources.Load("Sound/" + sound, typeof(AudioClip)) as AudioClip;               //加载音效文件
        PlaySound(data);
    }

    /// <summary>
    /// 调节音效总音量大小
    /// </summary>
    /// <param name="Volume"></param>
    public void SetEFVolume(float Volume)
    {
        PlayerPrefs.SetFloat("EFSoundVolume", Volume);              //存储键值
    }

    /// <summary>
    /// 播放按键音效
    /// </summary>
    public void PlayButtonSound() {
        PlayEFSound("Button");         //获取音效文件名称
    }
}
