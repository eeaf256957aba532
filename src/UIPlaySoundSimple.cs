/*
 * Plays the configured effect through SoundManager when this object receives an OnClick message.
 */
using UnityEngine;

// 音效播放辅助类
internal sealed class UIPlaySoundSimple : MonoBehaviour
{
    [SerializeField] 
    private string m_soundName;

    /// <summary>
    /// 点击播放音效
    /// </summary>
    void OnClick()
    {
        SoundManager.Singleton.PlaySound(m_soundName);
    }
}
