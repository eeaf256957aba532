/*
 * Pause menu with resume, restart, music, sound and settings buttons. Start restores the music and
 * sound toggles from the stored volumes and wires each button; every button hides the menu before
 * raising its event, and the two toggles flip their flag, swap the button sprite and pass the new
 * state to listeners.
 */
using System;
using UnityEngine;

/// <summary>
/// 菜单UI
/// </summary>
class GameMenuUI : MonoBehaviour
{
    [SerializeField]
    private UIButton m_resumeButton;
    [SerializeField]
    private UIButton m_restartButton;
    [SerializeField]
    private UIButton m_musicSettingButton;
    [SerializeField]
    private UIButton m_soundSettingButton;
    [SerializeField]
    private UIButton m_settingButton;
    /// <summary>
    /// Each toggle shows the sprite for what a click would do: while music is on, the button shows
    /// the "off" sprite.
    /// </summary>
    [SerializeField]
    private string m_musicTurnedOnSprite = "music_on_btn";
    [SerializeField]
    private string m_musicTurnedOffSprite = "music_off_btn";
    [SerializeField]
    private string m_soundTurnedOnSprite = "sounds_on_btn";
    [SerializeField]
    private string m_soundTurnedOffSprite = "sounds_off_btn";

    /// <summary>
    /// Both start as on; Start turns one off when its stored volume is zero or below.
    /// </summary>
    private bool m_isMusicTurnedOn = true;
    private bool m_isSoundTurnedOn = true;

    /// <summary>
    /// 恢复
    /// </summary>
    public event Action OnResume;

    /// <summary>
    /// 重新开始
    /// </summary>
    public event Action OnRestart;

    /// <summary>
    /// 音乐设置回调
    /// </summary>
    public event Action<bool> OnMusicSetting;

    /// <summary>
    /// 声音设置回调
    /// </summary>
    public event Action<bool> OnSoundSetting;

    /// <summary>
    /// 设置
    /// </summary>
    public event Action OnSetting;

    void Start()
    {
        // A missing key reads as 1, so music stays on unless a volume of 0 or less has been
        // stored.
        float musicVolume = PersistentGameData.Singleton.GetFloat("music_volume", 1);
        if (musicVolume <= 0)
        {
            // Flipping the initial true turns music off and shows the "on" sprite; the sprite is
            // only set here in the off case, so the scene's own sprite stands for the on state.
            m_isMusicTurnedOn = !m_isMusicTurnedOn;
            m_musicSettingButton.normalSprite = m_isMusicTurnedOn ? m_musicTurnedOffSprite : m_musicTurnedOnSprite;
        }
        float soundVolume = PersistentGameData.Singleton.GetFloat("sound_volume", 1);
        if (soundVolume <= 0)
        {
            m_isSoundTurnedOn = !m_isSoundTurnedOn;
            m_soundSettingButton.normalSprite = m_isSoundTurnedOn ? m_soundTurnedOffSprite : m_soundTurnedOnSprite;
        }

        m_resumeButton.onClick.Add(new EventDelegate(ResumeCallback));
        m_restartButton.onClick.Add(new EventDelegate(RestartCallback));
        m_musicSettingButton.onClick.Add(new EventDelegate(MusicSettingCallback));
        m_soundSettingButton.onClick.Add(new EventDelegate(SoundSettingCallback));
        m_settingButton.onClick.Add(new EventDelegate(SettingCallback));
    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public void ShowMenuUI()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 恢复按钮回调
    /// </summary>
    void ResumeCallback()
    {
        gameObject.SetActive(false);
        if (OnResume != null)
        {
            OnResume();
        }
    }

    /// <summary>
    /// 重新开始按钮回调
    /// </summary>
    void RestartCallback()
    {
        gameObject.SetActive(false);
        if (OnRestart != null)
        {
            OnRestart();
        }
    }

    /// <summary>
    /// 设置按钮回调
    /// </summary>
    void SettingCallback()
    {
        gameObject.SetActive(false);
        if (OnSetting != null)
        {
            OnSetting();
        }
    }

    /// <summary>
    /// 游戏音乐设置回调
    /// </summary>
    void MusicSettingCallback()
    {
        // The menu closes before the toggle flips, and listeners receive the new state, true
        // meaning on.
        gameObject.SetActive(false);
        m_isMusicTurnedOn = !m_isMusicTurnedOn;
        m_musicSettingButton.normalSprite = m_isMusicTurnedOn ? m_musicTurnedOffSprite : m_musicTurnedOnSprite;
        if (OnMusicSetting != null)
        {
            OnMusicSetting(m_isMusicTurnedOn);
        }
    }

    /// <summary>
    /// 游戏声音设置回调
    /// </summary>
    void SoundSettingCallback()
    {
        gameObject.SetActive(false);
        m_isSoundTurnedOn = !m_isSoundTurnedOn;
        m_soundSettingButton.normalSprite = m_isSoundTurnedOn ? m_soundTurnedOffSprite : m_soundTurnedOnSprite;
        if (OnSoundSetting != null)
        {
            OnSoundSetting(m_isSoundTurnedOn);
        }
    }
}
