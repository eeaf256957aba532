/*
 * Runs the main menu. On start it disables the continue and record buttons when there is no save
 * file or no stored record, and restores the music and sound toggles from persisted volumes. It
 * also starts a title sway that repeats without end. New game, continue and record viewing each
 * write the keys game_mode, load_game, game_config and scene into PersistentGameData, then load
 * the scene named by m_loadingSceneName. The tutorial, setting and record panels each run as a
 * coroutine: it disables the menu, subscribes a lambda to a panel event, polls a local flag every
 * frame, then unsubscribes and re-enables.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

class MainMenuUI : MonoBehaviour
{
    /// <summary>
    /// Every path that starts play loads this scene; the game scene's own name travels through the
    /// "scene" key instead.
    /// </summary>
    [SerializeField]
    string m_loadingSceneName;
    [SerializeField]
    string m_gameSceneName;
    [SerializeField]
    UISprite m_gameTitle;
    [SerializeField]
    UIButton m_newGameButton;
    [SerializeField]
    UIButton m_continueGameButton;
    [SerializeField]
    UIButton m_gameTutorialButton;
    [SerializeField]
    UIButton m_gameLeaderboardButton;
    [SerializeField]
    UIButton m_gameSettingButton;
    [SerializeField]
    UIButton m_gameRecordButton;
    [SerializeField]
    UIButton m_musicToggleButton;
    [SerializeField]
    UIButton m_soundToggleButton;
    [SerializeField]
    GameTutorialUI m_gameTutorialUI;
    [SerializeField]
    GameSettingUI m_gameSettingUI;
    [SerializeField]
    GameRecordUI m_gameRecordUI;
    [SerializeField]
    GameObject m_background;
    /// <summary>
    /// Mirrors whether the persisted volume is above zero; the true default only holds until Start
    /// reads the stored value.
    /// </summary>
    bool m_isMusicOn = true;
    bool m_isSoundOn = true;

    /// <summary>
    /// Only six buttons are wired here; the scene wires the leaderboard and setting buttons to
    /// OnGameLeaderboard and OnGameSetting.
    /// </summary>
    void Awake()
    {
        m_newGameButton.onClick.Add(new EventDelegate(OnNewGame));
        m_continueGameButton.onClick.Add(new EventDelegate(OnContinueGame));
        m_gameTutorialButton.onClick.Add(new EventDelegate(OnGameTutorial));
        m_gameRecordButton.onClick.Add(new EventDelegate(OnGameRecord));
        m_musicToggleButton.onClick.Add(new EventDelegate(OnToggleMusic));
        m_soundToggleButton.onClick.Add(new EventDelegate(OnToggleSound));
    }

    void Start()
    {
        // Start disables these two buttons once, and EnableButtons re-checks the same conditions,
        // so later re-enabling never turns them back on.
        if (!CouldContinueGame())
        {
            m_continueGameButton.isEnabled = false;
        }

        if (!HaveGameRecords())
        {
            m_gameRecordButton.isEnabled = false;
        }
        
        // A missing key defaults to 1.0, so a first run shows music on; any positive stored value,
        // such as 0.3, also counts as on.
        m_isMusicOn = PersistentGameData.Singleton.GetFloat("music_volume", 1.0f) > 0.0f;
        UpdateMusicButton();
        m_isSoundOn = PersistentGameData.Singleton.GetFloat("sound_volume", 1.0f) > 0.0f;
        UpdateSoundButton();

        StartCoroutine(MenuEffectCoroutine());
    }

    /// <summary>
    /// The three start paths differ only in these values: new game sends load_game false, continue
    /// sends true, and record viewing sends mode "view" with the record's config.
    /// </summary>
    void OnNewGame()
    {
        PersistentGameData.Singleton.SetString("game_mode", "normal");
        PersistentGameData.Singleton.SetBool("load_game", false);
        PersistentGameData.Singleton.SetString("game_config", String.Empty);
        PersistentGameData.Singleton.SetString("scene", m_gameSceneName);

        Application.LoadLevel(m_loadingSceneName);
    }

    void OnContinueGame()
    {
        PersistentGameData.Singleton.SetString("game_mode", "normal");
        PersistentGameData.Singleton.SetBool("load_game", true);
        PersistentGameData.Singleton.SetString("game_config", String.Empty);
        PersistentGameData.Singleton.SetString("scene", m_gameSceneName);

        Application.LoadLevel(m_loadingSceneName);
    }

    void OnGameTutorial()
    {
        StartCoroutine(GameTutorialCoroutine());
    }

    void OnGameLeaderboard()
    {
        Debug.Log("OnGameLeaderboard");
    }

    void OnGameSetting()
    {
        StartCoroutine(GameSettingCoroutine());
    }

    void OnGameRecord()
    {
        StartCoroutine(GameRecordCoroutine());
    }

    IEnumerator GameTutorialCoroutine()
    {
        EnableButtons(false);
        ShowButtons(false);
        m_gameTitle.gameObject.SetActive(false);
        m_background.SetActive(false);

        bool isDisplayEnd = false;

        // The lambda captures the local flag, and the loop below yields one frame at a time until
        // the tutorial raises OnCancel.
        Action showEnd = () =>
        {
            isDisplayEnd = true;
        };

        m_gameTutorialUI.OnCancel += showEnd;

        m_gameTutorialUI.gameObject.SetActive(true);

        while (!isDisplayEnd)
        {
            yield return null;
        }

        // Unsubscribing keeps each later opening from adding another handler on the same panel.
        m_gameTutorialUI.OnCancel -= showEnd;
        m_gameTutorialUI.gameObject.SetActive(false);

        EnableButtons(true);
        ShowButtons(true);       
        m_gameTitle.gameObject.SetActive(true);
        m_background.SetActive(true);
    }

    /// <summary>
    /// Unlike the tutorial, this leaves the menu visible and only disables it; the panel is opened
    /// by ShowSettingUI and reports the end through OnShowEnd.
    /// </summary>
    IEnumerator GameSettingCoroutine()
    {
        EnableButtons(false);

        bool isSettingEnd = false;

        Action showEnd = () =>
        {
            isSettingEnd = true;
        };

        m_gameSettingUI.OnShowEnd += showEnd;
        m_gameSettingUI.ShowSettingUI();

        while (!isSettingEnd)
        {
            yield return null;
        }

        m_gameSettingUI.OnShowEnd -= showEnd;

        EnableButtons(true);
    }

    IEnumerator GameRecordCoroutine()
    {
        EnableButtons(false);

        bool isChooseEnd = false;

        Action showEnd = () =>
        {
            isChooseEnd = true;
        };

        // Choosing a record loads another scene without setting isChooseEnd, so the cleanup after
        // the loop runs only on the cancel path.
        Action<GameRecord> chooseRecord = (GameRecord record) =>
        {
            GameRecordManager.Singleton.CurrentRecord = record;

            PersistentGameData.Singleton.SetString("game_mode", "view");
            PersistentGameData.Singleton.SetBool("load_game", false);
            PersistentGameData.Singleton.SetString("game_config", record.Config);
            PersistentGameData.Singleton.SetString("scene", m_gameSceneName);

            Application.LoadLevel(m_loadingSceneName);
        };

        m_gameRecordUI.OnCancel += showEnd;
        m_gameRecordUI.OnChooseRecord += chooseRecord;

        m_gameRecordUI.gameObject.SetActive(true);

        while (!isChooseEnd)
        {
            yield return null;
        }

        // The panel is hidden before the handlers are removed; both handlers must be removed
        // because each opening adds a new pair.
        m_gameRecordUI.gameObject.SetActive(false);

        m_gameRecordUI.OnCancel -= showEnd;
        m_gameRecordUI.OnChooseRecord -= chooseRecord;

        EnableButtons(true);
    }

    /// <summary>
    /// The continue and record buttons are touched only while their condition holds, and both
    /// conditions are re-evaluated on every call, including the file check.
    /// </summary>
    void EnableButtons(bool enable)
    {
        m_newGameButton.isEnabled = enable;
        if (CouldContinueGame())
        {
            m_continueGameButton.isEnabled = enable;
        }
        m_gameTutorialButton.isEnabled = enable;
        if (HaveGameRecords())
        {
            m_gameRecordButton.isEnabled = enable;
        }
        m_musicToggleButton.isEnabled = enable;
        m_soundToggleButton.isEnabled = enable;
    }

    /// <summary>
    /// Activation is separate from isEnabled: this hides all six buttons, even those that
    /// EnableButtons leaves disabled.
    /// </summary>
    void ShowButtons(bool show)
    {
        m_newGameButton.gameObject.SetActive(show);
        m_continueGameButton.gameObject.SetActive(show);
        m_gameTutorialButton.gameObject.SetActive(show);
        m_gameRecordButton.gameObject.SetActive(show);
        m_musicToggleButton.gameObject.SetActive(show);
        m_soundToggleButton.gameObject.SetActive(show);
    }

    /// <summary>
    /// rotateSpeed doubles as the angle in degrees. The first tween turns the title to +3 over 6 /
    /// 3 = 2 seconds, then each swing goes -3 or +3 over 12 / 3 = 4 seconds.
    /// </summary>
    IEnumerator MenuEffectCoroutine()
    {
        float rotateRange = 6.0f;
        float rotateSpeed = 3.0f;

        Tweener tweener;
        tweener = HOTween.To(m_gameTitle.transform, rotateRange / rotateSpeed, new TweenParms().Prop("localRotation", Quaternion.Euler(new Vector3(0.0f, 0.0f, rotateSpeed))));
        // Waiting for the first tween lets the endless swings start from the +3 position.
        while (!tweener.isComplete)
        {
            yield return null;
        }

        Sequence sequence = new Sequence();
        sequence.Append(HOTween.To(m_gameTitle.transform, rotateRange * 2.0f / rotateSpeed, new TweenParms().Prop("localRotation", Quaternion.Euler(new Vector3(0.0f, 0.0f, -rotateSpeed)))));
        sequence.Append(HOTween.To(m_gameTitle.transform, rotateRange * 2.0f / rotateSpeed, new TweenParms().Prop("localRotation", Quaternion.Euler(new Vector3(0.0f, 0.0f, rotateSpeed)))));
        // A loop count of -1 makes the sequence repeat indefinitely.
        sequence.loops = -1;
        sequence.Play();
    }

    bool CouldContinueGame()
    {
        // Only the existence of the save file is checked, not its contents.
        string path = FileUtil.GetSaveFilePath("Save", "game_save", ".xml");
        return File.Exists(path);
    }

    bool HaveGameRecords()
    {
        return GameRecordManager.Singleton.Records.Count > 0;
    }

    void UpdateMusicButton()
    {
        m_musicToggleButton.normalSprite = m_isMusicOn ? "music_on_btn" : "music_off_btn";
    }

    void UpdateSoundButton()
    {
        m_soundToggleButton.normalSprite = m_isSoundOn ? "sound_on_btn" : "sound_off_btn";
    }

    /// <summary>
    /// Only 0 or 1 is ever written, so a stored volume of 0.5 becomes 0 after one toggle and 1.0
    /// after the next.
    /// </summary>
    void OnToggleMusic()
    {
        if (m_isMusicOn)
        {
            m_isMusicOn = false;
            PersistentGameData.Singleton.SetFloat("music_volume", 0.0f);
            UpdateMusicButton();
        }
        else
        {
            m_isMusicOn = true;
            PersistentGameData.Singleton.SetFloat("music_volume", 1.0f);
            UpdateMusicButton();
        }
    }

    void OnToggleSound()
    {
        if (m_isSoundOn)
        {
            m_isSoundOn = false;
            PersistentGameData.Singleton.SetFloat("sound_volume", 0.0f);
            UpdateSoundButton();
        }
        else
        {
            m_isSoundOn = true;
            PersistentGameData.Singleton.SetFloat("sound_volume", 1.0f);
            UpdateSoundButton();
        }
    }
}
