/*
 * Shows a settings panel whose two sliders load the saved music and sound volumes, and while it is
 * open writes a slider's value back to PersistentGameData under the same key when a drag on it
 * ends. ShowSettingUI activates the object and runs a coroutine that raises OnShowBegin and hooks
 * the close button and both sliders. It then polls each frame until the close button is clicked,
 * unhooks the handlers, deactivates the object and raises OnShowEnd.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using UnityEngine;

internal class GameSettingUI : MonoBehaviour
{
    public event Action OnShowBegin;
    public event Action OnShowEnd;

    [SerializeField]
    private UIButton m_closeButton;

    [SerializeField]
    private UISlider m_musicVolumeSlider;

    [SerializeField]
    private UISlider m_soundVolumeSlider;

    private void Start()
    {
        // Both keys fall back to 1 when nothing has been saved yet.
        float musicVolume = PersistentGameData.Singleton.GetFloat("music_volume", 1);
        m_musicVolumeSlider.value = musicVolume;

        float soundVolume = PersistentGameData.Singleton.GetFloat("sound_volume", 1);
        m_soundVolumeSlider.value = soundVolume;
    }

    public void ShowSettingUI()
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }

        // StartCoroutine needs an active GameObject, so activation has to come first.
        StartCoroutine(ShowSettingUICoroutine());
    }

    private IEnumerator ShowSettingUICoroutine()
    {
        if (OnShowBegin != null)
        {
            OnShowBegin();
        }

        bool isDisplayEnd = false;
        EventDelegate.Callback closeSetting = delegate()
        {
            isDisplayEnd = true;
        };

        UIProgressBar.OnDragFinished adjustMusic = delegate()
        {
            PersistentGameData.Singleton.SetFloat("music_volume", m_musicVolumeSlider.value);
        };

        UIProgressBar.OnDragFinished adjustSound = delegate()
        {
            PersistentGameData.Singleton.SetFloat("sound_volume", m_soundVolumeSlider.value);
        };

        m_closeButton.onClick.Add(new EventDelegate(closeSetting));
        m_musicVolumeSlider.onDragFinished += adjustMusic;
        m_soundVolumeSlider.onDragFinished += adjustSound;

        while (isDisplayEnd == false)
        {
            yield return null;
        }

        // Clear removes every click handler on the close button, not only the one added above,
        // while the slider handlers are removed one by one.
        m_closeButton.onClick.Clear();
        m_musicVolumeSlider.onDragFinished -= adjustMusic;
        m_soundVolumeSlider.onDragFinished -= adjustSound;

        gameObject.SetActive(false);

        if (OnShowEnd != null)
        {
            OnShowEnd();
        }
    }
}
