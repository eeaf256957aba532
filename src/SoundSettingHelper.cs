/*
 * Applies the stored music and sound volume settings to two AudioSources, on Start and whenever
 * PersistentGameData reports a change. Each sound-volume change replays the sound source, so the
 * new level can be heard.
 */
using UnityEngine;

// 声音设置辅助类
internal sealed class SoundSettingHelper : MonoBehaviour
{
    /// <summary>
    /// 背景音乐
    /// </summary>
    [SerializeField]
    private AudioSource m_music;
    /// <summary>
    /// 音效
    /// </summary>
    [SerializeField]
    private AudioSource m_sound;

    #region MonoBehaviour

    void Start()
    {
        // 添加数据变化监听
        PersistentGameData.Singleton.OnValueChange += OnValueChange;
        OnValueChange("music_volume");
        OnValueChange("sound_volume");
    }

    void OnDestroy()
    {
        PersistentGameData.Singleton.OnValueChange -= OnValueChange;
    }

    #endregion

    #region MANAGER

    /// <summary>
    /// 数据变化监听
    /// </summary>
    void OnValueChange(string valueName)
    {
        if (valueName == "music_volume")
        {
            m_music.volume = PersistentGameData.Singleton.GetFloat(valueName, 1);
        }
        else if (valueName == "sound_volume")
        {
            m_sound.volume = PersistentGameData.Singleton.GetFloat(valueName, 1);
            m_sound.Play();
        }
    }

    #endregion
}
