/*
 * Plays background music with volume fades at the start and end of the clip, and plays named sound
 * effects on a fixed pool of AudioSources. Awake indexes clips by name. Start reads the music
 * length, starts playback, loads both volume settings from PersistentGameData, and then recomputes
 * the music volume every 0.1 s. The music setting is applied continuously, while the effect
 * setting is applied only when each effect starts.
 */
using UnityEngine;
using System.Collections.Generic;

// 游戏中声音管理
internal sealed class SoundManager : MonoBehaviour
{
    /// <summary>
    /// 背景音乐
    /// </summary>
    [SerializeField] 
    private AudioSource m_backgroundMusic;
    /// <summary>
    /// 音乐音量淡入时长
    /// </summary>
    [SerializeField]
    private float m_fadeInTime;
    /// <summary>
    /// 音乐音量淡出时长
    /// </summary>
    [SerializeField]
    private float m_fadeOutTime;
    /// <summary>
    /// 音效数据
    /// </summary>
    [SerializeField]
    private AudioClip[] m_soundsData;
    /// <summary>
    /// 音效播放器
    /// </summary>
    [SerializeField]
    private AudioSource[] m_soundsSource;

    /// <summary>
    /// 音效缓存 NAME - CLIP
    /// </summary>
    private Dictionary<string, AudioClip> m_soundsMap = new Dictionary<string, AudioClip>();
    /// <summary>
    /// 当前 CLIP 音频时长
    /// </summary>
    private float m_musicClipTime;
    /// <summary>
    /// 背景音量
    /// </summary>
    private float m_musicSettingVolume;
    /// <summary>
    /// 音效音量
    /// </summary>
    private float m_soundSettingVolume;

    public static SoundManager Singleton
    {
        get;
        private set;
    }

    #region MonoBehaviour

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        // 装载音效
        LoadSound();
    }

    void Start()
    {
        // 获取当前 CLIP 音频时长
        m_musicClipTime = m_backgroundMusic.clip.length;
        // Both fades must fit in the clip; for example, a 60 s clip with a 2 s fade-in and a 3 s
        // fade-out passes.
        AssertUtil.Assert(m_musicClipTime >= (m_fadeInTime + m_fadeOutTime));

        // 播放背景音乐
        m_backgroundMusic.Play();

        // 添加数据变化监听
        PersistentGameData.Singleton.OnValueChange += OnValueChange;
        // Reads the stored settings right away instead of waiting for a change event.
        OnValueChange("music_volume");
        OnValueChange("sound_volume");

        // 定时更新音乐
        InvokeRepeating("UpdateAudio", 0, 0.1f);
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the data store from calling into a destroyed manager.
        PersistentGameData.Singleton.OnValueChange -= OnValueChange;
    }

    #endregion

    #region MANAGER
    
    /// <summary>
    /// 数据变化监听
    /// </summary>
    void OnValueChange(string valueName)
    {
        const string MUSIC_VOLUME = "music_volume";
        const string SOUND_VOLUME = "sound_volume";

        if (valueName == MUSIC_VOLUME)
        {
            m_musicSettingVolume = PersistentGameData.Singleton.GetFloat(MUSIC_VOLUME, 1.0f);
            UpdateAudio();
        }
        else if (valueName == SOUND_VOLUME)
        {
            m_soundSettingVolume = PersistentGameData.Singleton.GetFloat(SOUND_VOLUME, 1.0f);
        }
    }

    /// <summary>
    /// 更新音乐
    /// </summary>
    void UpdateAudio()
    {
        // 跟新音乐属性
        float time = m_backgroundMusic.time;
        // With a 2 s fade-in and setting 0.8, time 1 s gives 0.4. With a 60 s clip and a 3 s
        // fade-out, time 58.5 s gives 1.5/3*0.8 = 0.4.
        if (time <= m_fadeInTime)
        {
            m_backgroundMusic.volume = (time / m_fadeInTime) * m_musicSettingVolume;
        } 
        else if ((m_musicClipTime - time) <= m_fadeOutTime)
        {
            m_backgroundMusic.volume = ((m_musicClipTime - time) / m_fadeOutTime) * m_musicSettingVolume;
        }
        else if (!MathUtil.Equal(m_backgroundMusic.volume, m_musicSettingVolume))
        {
            // Outside the fades, volume is written only when it differs, which also applies a
            // changed setting.
            m_backgroundMusic.volume = m_musicSettingVolume;
        }
    }

    /// <summary>
    /// 装载音效
    /// </summary>
    void LoadSound()
    {
        for (int i = 0; i < m_soundsData.Length; ++i)
        {
            // Clip names are the lookup keys for PlaySound, so they must be unique.
            AssertUtil.Assert(!m_soundsMap.ContainsKey(m_soundsData[i].name));
            m_soundsMap.Add( m_soundsData[i].name, m_soundsData[i] );
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySound(string soundName)
    {
        // A name that was not loaded throws KeyNotFoundException from the dictionary indexer.
        AudioClip audioClip = m_soundsMap[soundName];
        AssertUtil.Assert(audioClip != null);
        AudioSource audioSource = GetAvaliableAudioSource();
        if (audioSource != null)
        {
            audioSource.clip = audioClip;
            // Effect volume is set once per play, so a setting change does not affect sounds
            // already playing.
            audioSource.volume = m_soundSettingVolume;
            audioSource.Play();
        }
        else
        {
            // When every pooled source is busy, the sound is dropped rather than cutting one off.
            Debug.LogWarning("too many simultaneous sounds ...");
        }
    }

    /// <summary>
    /// 获取未被使用的 Audio 音源
    /// </summary>
    AudioSource GetAvaliableAudioSource()
    {
        // Returns the first idle source in array order.
        for (int i = 0; i < m_soundsSource.Length; i++)
        {
            if (!m_soundsSource[i].isPlaying)
            {
                return m_soundsSource[i];
            }
        }

        return null;
    }

    #endregion
}
