/*
 * Runs one city-building session as a scene-wide singleton. It holds the city's money, power,
 * pollution, tourism and population state, resolves each turn, drives the HUD panels, and saves or
 * restores the session as XML. Other components feed a turn through the public Update*, Cost* and
 * Earn* methods, mostly from inside OnNextTurnBeginEvent. OnNextTurn then computes money,
 * happiness and growth, and either ends the game or starts UpdateGameUICoroutine, which animates
 * the HUD and writes the save file. Loading is split in two: Awake reads the file and restores the
 * scalar state, and LoadGameCoroutine later hands the stored sections to the other managers.
 */
using UnityEngine;

using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using Holoville.HOTween;
using System.Collections;
using cn.sharesdk.unity3d;

/// <summary>
/// Implements ISaveable through OnSave and OnLoad, which read and write the limit_building and
/// game_info sections, plus GameScore's keys, in a shared ConfigDataContainer.
/// </summary>
class Game : MonoBehaviour, ISaveable
{
    /// <summary>
    /// Assigned only in Awake, where an assert fails if another instance already holds it; nothing
    /// in this class clears it again.
    /// </summary>
    public static Game Singleton
    {
        get;
        private set;
    }

    /// <summary>
    /// Holds the five containers read from the save file by PreLoadGame during Awake until
    /// LoadGameCoroutine passes them to their owners.
    /// </summary>
    private GameLoadedData m_gameLoadedData = new GameLoadedData();

    [SerializeField]
    private string m_playerName = "Hugo";

    [SerializeField]
    private float m_money;

    /// <summary>
    /// The game ends once the counter, incremented at the end of OnNextTurn, reaches this value;
    /// with 120, resolving the 120th turn ends it.
    /// </summary>
    [SerializeField]
    private int m_maxTurnCount = 120;

    [SerializeField]
    private int m_population;

    /// <summary>
    /// Per-person revenue each turn: revenue = population × this × m_revenueFactor, so 5000 people
    /// at 0.2 with factor 1.0 earn 1000.
    /// </summary>
    [SerializeField]
    private float m_localBodyRates;

    [SerializeField]
    private float m_revenueFactor = 1.0f;

    [SerializeField]
    private float m_tourismIncomeFactor = 1.0f;

    /// <summary>
    /// Baseline power demand per resident; 10000 people at 0.001 need 10 units before the
    /// population-based factor and m_powerCostFactor are applied.
    /// </summary>
    [SerializeField]
    private float m_powerCostEachPerson = 0.001f;

    /// <summary>
    /// A turn that leaves population below this ends the game as a loss, and GameEnd also uses it
    /// to pick win or loss.
    /// </summary>
    [SerializeField]
    private float m_lowerPopulationThreshold = 1000;

    /// <summary>
    /// Not serialized by Unity; it starts at zero and is restored from the save file in OnPreLoad.
    /// </summary>
    private int m_curTurnCount;

    /// <summary>
    /// Each turn OnNextTurn draws a price between x and y with UnityEngine.Random.Range, for buying
    /// a power shortfall or selling a surplus; the coal and gas ranges work the same way for
    /// resource shortfalls.
    /// </summary>
    [SerializeField]
    private Vector2 m_powerMarketPriceRange;

    [SerializeField]
    private Vector2 m_coalMarketPriceRange;

    [SerializeField]
    private Vector2 m_gasMarketPriceRange;

    /// <summary>
    /// Pollution level at which pollution's share of happiness reaches zero; OnNextTurn clamps
    /// pollution to [0, this] for happiness, and GetGameInfoData divides by it for display.
    /// </summary>
    [SerializeField]
    private float m_maxPollution;

    /// <summary>
    /// Each ValueRange table is scanned in order, and the first entry whose range holds the
    /// looked-up value supplies its value. This one maps population to city level, with level 1
    /// when nothing matches.
    /// </summary>
    [SerializeField]
    private ValueRange[] m_populationLevels;

    /// <summary>
    /// Keyed by surplus power; scales the sale price of surplus power, defaulting to 1.
    /// </summary>
    [SerializeField]
    private ValueRange[] m_powerPriceFactors;

    /// <summary>
    /// Keyed by this turn's happiness; feeds GetTourismGrowthFactor, defaulting to 1.
    /// </summary>
    [SerializeField]
    private ValueRange[] m_happinessGrowthFactors;

    /// <summary>
    /// Keyed by population; multiplies m_tourismIncomeFactor, defaulting to 1.
    /// </summary>
    [SerializeField]
    private ValueRange[] m_tourismIncomeFactors;

    /// <summary>
    /// Keyed by population; scales per-person power demand, defaulting to 1.
    /// </summary>
    [SerializeField]
    private ValueRange[] m_powerCostEachPersonFactors;

    /// <summary>
    /// Keyed by city level; scales m_tourism into a growth rate, defaulting to 1.
    /// </summary>
    [SerializeField]
    private ValueRange[] m_tourismGrowthFactors;

    [SerializeField]
    private GameTurnUI m_turnUI;

    [SerializeField]
    private GameInfoUI m_infoUI;

    [SerializeField]
    private GameModeUI m_modeUI;

    /// <summary>
    /// Four-state cycle Hided → Showing → Showed → Hiding → Hided used by ShowGameInfo and
    /// ShowGameTurn. The -ing states last while the HOTween tween runs and are left only in its
    /// OnComplete callback.
    /// </summary>
    public enum UIState
    {
        Showed,
        Showing,
        Hided,
        Hiding,
    };

    public UIState GameInfoUIState
    {
        get;
        private set;
    }

    public UIState GameTurnUIState
    {
        get;
        private set;
    }

    [SerializeField]
    private string m_newRoundInfo;

    [SerializeField]
    private string m_winMessage;

    [SerializeField]
    private string m_loseMessage;

    [SerializeField]
    private string m_loadGameMessage;

    [SerializeField]
    private GameMessageUI m_gameMessageUI;

    [SerializeField]
    private string m_mainSceneName;

    [SerializeField]
    private GameScoreUI m_scoreUI;

    [SerializeField]
    private UIButton m_menuButton;

    [SerializeField]
    private GameMenuUI m_menuUI;

    [SerializeField]
    private GameSettingUI m_settingUI;

    [SerializeField]
    private string m_bankruptInfo;

    [SerializeField]
    private string m_ghostCityInfo;

    [SerializeField]
    private GameFailUI m_failUI;

    [SerializeField]
    private UIButton m_shareButton;

    [SerializeField]
    private string m_gameSharingInfo;

    [SerializeField]
    private string m_gameShareSuccessInfo;

    [SerializeField]
    private string m_gameShareFailInfo;

    [SerializeField]
    private float m_uiShowDuration = 0.4f;

    [SerializeField]
    private float m_uiHideDuration = 0.4f;

    /// <summary>
    /// Which panel is in front; each of the four mode handlers reads it to decide what to close
    /// before opening its own panel.
    /// </summary>
    private GameMode m_mode;

    /// <summary>
    /// Starts at 1 and is recomputed each turn by OnNextTurn, clamped into [0, 1].
    /// </summary>
    private float m_happiness = 1.0f;

    /// <summary>
    /// Per-turn accumulators: OnNextTurn zeroes them, OnNextTurnBeginEvent listeners add to them
    /// through the Update* methods, and the turn math reads them. Each *Factor is an additive
    /// fraction applied as (1 + factor).
    /// </summary>
    private float m_powerProduct;

    private float m_powerProductFactor;

    private float m_powerCost;

    private float m_powerCostFactor;

    private float m_happinessFactor;

    private float m_pollution;

    private float m_pollutionFactor;

    private float m_tourism;

    private float m_tourismFactor;

    /// <summary>
    /// Turn statistics shown in the info panel. They are zeroed at the start of OnNextTurn, so
    /// between turns they hold the last resolved turn plus any costs or earnings recorded since.
    /// </summary>
    private float m_moneyEarn;

    private float m_moneyCost;

    private float m_pollutionIncrease;

    private float m_pollutionDecrease;

    private float m_powerUnhappiness;

    private float m_pollutionUnhappiness;

    private float m_moneyEarnTourism;

    private float m_moneyEarnRevenue;

    private float m_moneyEarnPower;

    private float m_moneyCostPower;

    private float m_moneyCostResource;

    private float m_moneyCostCarbon;

    /// <summary>
    /// Resource stock counts. A negative count is a shortfall that OnNextTurn buys at market price
    /// and resets to zero, while a positive stock carries over.
    /// </summary>
    private int m_coalCount;

    private int m_gasCount;

    /// <summary>
    /// Fraction of the population added at the end of a turn; negative values shrink the city.
    /// </summary>
    private float m_growthRate;

    /// <summary>
    /// Derived from population through m_populationLevels and pushed to City by UpdateCityLevel;
    /// OnNextTurn defers that push until the turn animation.
    /// </summary>
    private int m_cityLevel;

    /// <summary>
    /// Groups OperationObjects by build type. It is saved as indexes into
    /// OperationObjectController.Singleton.OperationObjects and rebuilt from those indexes on load,
    /// so the saved list order must match the loaded one.
    /// </summary>
    private readonly Dictionary<OperationObjectBuildType, List<OperationObject>> m_currentLimitBuildingTypes = new Dictionary<OperationObjectBuildType, List<OperationObject>>();

    /// <summary>
    /// Added to the panel's scene position to get its shown position; with the default value the
    /// panel slides down 100 units when shown.
    /// </summary>
    [SerializeField]
    private Vector3 m_gameInfoUIShowOffset = new Vector3(0.0f, -100.0f, 0.0f);

    /// <summary>
    /// Resting position of the turn button, captured in Start. Hiding slides the button left by
    /// m_gameTurnUIDisplacement, which is the width of the button's sprite.
    /// </summary>
    private Vector3 m_gameTurnUIPosition;
    private float m_gameTurnUIDisplacement;

    private Vector3 m_gameInfoUIShowPosition;
    
    private Vector3 m_gameInfoUIHidePosition;

    /// <summary>
    /// Normal for play and View for browsing a stored record; the menu and setting callbacks branch
    /// on it to restore only the controls each state uses.
    /// </summary>
    private GameState m_state;

    /// <summary>
    /// Cleared only at the start of each OnNextTurn; the public setter lets other components set it
    /// during a turn.
    /// </summary>
    public bool DidProspected
    {
       get;
       set;
    }

    public Dictionary<OperationObjectBuildType, List<OperationObject>> CurrentLimitBuildingTypes
    {
        get
        {
            return m_currentLimitBuildingTypes;
        }
    }

    /// <summary>
    /// Builds a fresh GameInfoData on every read, so each access allocates a new snapshot.
    /// </summary>
    public GameInfoData Info
    {
        get
        {
            return GetGameInfoData();
        }
    }

    public int TurnCount
    {
        get
        {
            return m_curTurnCount;
        }
    }

    public event Action OnGameBeginEvent;
    public event Action OnGameWinEvent;
    public event Action OnGameWinPostEvent;
    public event Action OnGameLoseEvent;
    public event Action OnNextTurnPreEvent;
    public event Action OnNextTurnBeginEvent;
    public event Action OnNextTurnEndEvent;
    public event Action OnNextTurnPostEvent;

    /// <summary>
    /// Queue shown by ShowGameTipCoroutine after the new-round message and then cleared.
    /// RequestTipMessage can append at any time, and the tips appear at the next tip display.
    /// </summary>
    private List<TipData> m_tipDatas = new List<TipData>();

    /// <summary>
    /// Serializable so the m_preGameTips array can be filled in the Unity inspector.
    /// </summary>
    [Serializable]
    private class TipData
    {
        public OperationObjectBaseConfirmUI.IndicatorType type;
        public string message;

        public TipData(OperationObjectBaseConfirmUI.IndicatorType type_, string message_)
        {
            type = type_;
            message = message_;
        }
    }

    [SerializeField]
    private TipData[] m_preGameTips;

    [SerializeField]
    private GameTutorialUI m_tutorialUI;

    [SerializeField]
    private string m_gameViewInfo;

    [SerializeField]
    private UIButton m_detailScoreButton;

    [SerializeField]
    private UIButton m_generalPictureButton;

    [SerializeField]
    private UIButton m_closeViewButton;

    private enum GameState
    {
        Normal,
        View,
    };

    /// <summary>
    /// Unity runs every Awake in a scene before any Start. Reading the save here restores
    /// m_population, m_curTurnCount and the stored config path before Start, or other components'
    /// Start, read them.
    /// </summary>
    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        if (PersistentGameData.Singleton.GetBool("load_game", false))
        {
            PreLoadGame();
        }
    }

    /// <summary>
    /// Wires UI events, captures the resting positions of both HUD panels, then branches on the
    /// persisted game_mode and load_game flags. OnGameBeginEvent fires in every branch while the
    /// started coroutine waits at its first yield, so listeners see the scalar state from
    /// PreLoadGame but not yet the objects restored by LoadGameCoroutine.
    /// </summary>
    void Start()
    {
        m_turnUI.OnNextTurnClick += OnNextTurnClick;
        m_turnUI.OnNextTurnConfirm += OnNextTurnConfirm;
        m_turnUI.OnNextTurnCancel += OnNextTurnCancel;

        // m_curTurnCount is already restored by Awake when loading, so the counter shows the saved
        // turn.
        m_turnUI.TurnCount = m_curTurnCount;

        m_gameTurnUIPosition = m_turnUI.TurnButton.transform.localPosition;
        UISpriteData sprite = m_turnUI.TurnButton.GetComponent<UISprite>().GetAtlasSprite();
        // Hiding moves the button by exactly this width, which takes it its own width to the left.
        m_gameTurnUIDisplacement = sprite.width;
        GameTurnUIState = UIState.Showed;
       
        // Uses the loaded population when resuming, so City starts at the saved level.
        m_cityLevel = GetCityLevel(m_population);
        UpdateCityLevel();

        m_infoUI.OnDragUp += OnGameInfoUIDragUp;
        m_infoUI.OnDragDown += OnGameInfoUIDragDown;
        // The panel's position in the scene is its hidden position; showing adds
        // m_gameInfoUIShowOffset.
        m_gameInfoUIHidePosition = m_infoUI.transform.localPosition;
        m_gameInfoUIShowPosition = m_gameInfoUIHidePosition + m_gameInfoUIShowOffset;
        GameInfoUIState = UIState.Hided;
        UpdateGameInfo();

        m_modeUI.OnConstructMode += OnConstructMode;
        m_modeUI.OnTradeMode += OnTradeMode;
        m_modeUI.OnCardMode += OnCardMode;
        m_modeUI.OnEventMode += OnEventMode;

        m_menuButton.onClick.Add(new EventDelegate(OnGameMenu));
        m_menuUI.OnResume += OnGameResume;
        m_menuUI.OnRestart += OnGameRestart;
        m_menuUI.OnMusicSetting += OnMusicSetting;
        m_menuUI.OnSoundSetting += OnSoundSetting;
        m_menuUI.OnSetting += OnGameSetting;

        m_settingUI.OnShowEnd += OnGameSettingEnd;

        // "view" opens a finished game's record read-only; any other value starts or resumes play.
        string gameMode = PersistentGameData.Singleton.GetString("game_mode", "normal");
        if (gameMode == "view")
        {
            OnViewMode();
        }
        else
        {
            bool loadGame = PersistentGameData.Singleton.GetBool("load_game", false);
            if (loadGame)
            {
                StartCoroutine(LoadGameCoroutine());
            }
            else
            {
                StartCoroutine(GamePreStartCoroutine());
            }
        }

        if (OnGameBeginEvent != null)
        {
            OnGameBeginEvent();
        }
    }

    /// <summary>
    /// Shows a stored GameRecord read-only: the turn and menu buttons are hidden, the info panel is
    /// filled from the record, scrolling is allowed, and only the close and detail-score buttons
    /// are active.
    /// </summary>
    private void OnViewMode()
    {
        EnableGameState(false);
        EnableModeUI(false);

        m_closeViewButton.gameObject.SetActive(true);
        m_closeViewButton.onClick.Add(new EventDelegate(delegate()
        {
            Application.LoadLevel(m_mainSceneName);
        }));

        GameRecord record = GameRecordManager.Singleton.CurrentRecord;
        // record.Pollution was stored already divided by m_maxPollution, matching what
        // GetGameInfoData produces for a live game.
        m_infoUI.Data = new GameInfoData()
        {
            Happiness = record.Happiness,
            PowerProduct = record.PowerProduct,
            PowerCost = record.PowerCost,
            Pollution = record.Pollution,
            CityLevel = record.CityLevel,
            Money = record.Money
        };
        m_infoUI.gameObject.SetActive(true);

        TouchManager.Singleton.Scrollable = true;

        m_menuButton.gameObject.SetActive(false);
        m_turnUI.gameObject.SetActive(false);

        m_gameMessageUI.Message = m_gameViewInfo;
        m_gameMessageUI.gameObject.SetActive(true);

        m_detailScoreButton.onClick.Add(new EventDelegate(OnDisplayDetailScore));
        m_detailScoreButton.gameObject.SetActive(true);

        m_state = GameState.View;
    }

    private void OnDisplayDetailScore()
    {
        StartCoroutine(DisplayDetailScoreCoroutine());
    }

    /// <summary>
    /// Freezes the view controls, shows the current record's scores, and polls each frame until the
    /// general-picture button is clicked.
    /// </summary>
    private IEnumerator DisplayDetailScoreCoroutine()
    {
        m_infoUI.enabled = false;
        TouchManager.Singleton.Scrollable = false;
        m_gameMessageUI.gameObject.SetActive(false);
        m_detailScoreButton.gameObject.SetActive(false);
        m_closeViewButton.isEnabled = false;

        m_scoreUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.None;
        m_scoreUI.OverallScore = GameRecordManager.Singleton.CurrentRecord.OverallScore;
        m_scoreUI.PopulationScore = GameRecordManager.Singleton.CurrentRecord.PopulationScore;
        m_scoreUI.PowerScore = GameRecordManager.Singleton.CurrentRecord.PowerScore;
        m_scoreUI.PollutionScore = GameRecordManager.Singleton.CurrentRecord.PollutionScore;
        m_scoreUI.HappinessScore = GameRecordManager.Singleton.CurrentRecord.HappinessScore;
        m_scoreUI.EmissionScore = GameRecordManager.Singleton.CurrentRecord.EmissionScore;

        m_scoreUI.gameObject.SetActive(true);

        bool displayEnd = false;
        EventDelegate.Callback callback = delegate()
        {
            displayEnd = true;
        };
        EventDelegate delegateFunc = new EventDelegate(callback);
        // The delegate is kept so it can be removed afterwards; without that, each later visit
        // would add another callback to the button.
        m_generalPictureButton.onClick.Add(delegateFunc);
        m_generalPictureButton.gameObject.SetActive(true);

        while (!displayEnd)
        {
            yield return null;
        }

        m_generalPictureButton.onClick.Remove(delegateFunc);
        m_generalPictureButton.gameObject.SetActive(false);

        m_scoreUI.gameObject.SetActive(false);

        // Restores exactly the controls switched off at the top of the coroutine.
        m_infoUI.enabled = true;
        TouchManager.Singleton.Scrollable = true;
        m_gameMessageUI.gameObject.SetActive(true);
        m_detailScoreButton.gameObject.SetActive(true);
        m_closeViewButton.isEnabled = true;
    }

    /// <summary>
    /// Locks play while the turn UI asks for confirmation. Cancel undoes the lock, and confirm
    /// resolves the turn with play still locked until UpdateGameUICoroutine or GameEnd takes over.
    /// </summary>
    private void OnNextTurnClick()
    {
        EnableGameState(false);
        EnableModeUI(false);
    }

    private void OnNextTurnCancel()
    {
        EnableGameState(true);
        EnableModeUI(true);
    }

    private void OnNextTurnConfirm()
    {
        OnNextTurn();
    }

    private void UpdateCityLevel()
    {
        City.Singleton.Level = m_cityLevel;
    }

    /// <summary>
    /// The first matching range wins, and a population outside every range yields level 1. With
    /// ranges 0–5000 → 1 and 5000–20000 → 2, a population of 8000 gives level 2.
    /// </summary>
    private int GetCityLevel(int population)
    {
        int level = 1;
        for (int i = 0; i < m_populationLevels.Length; ++i)
        {
            if (m_populationLevels[i].InRange(population))
            {
                level = (int)m_populationLevels[i].value;
                break;
            }
        }
        return level;
    }

    /// <summary>
    /// Presentation after a resolved turn. It scrolls to the main scene, plays the turn-counter
    /// animation, shows the new-round message and queued tips, slides the turn button back in,
    /// re-enables input, fires OnNextTurnPostEvent and saves. Each wait polls a local flag set by a
    /// temporary event handler that is removed once the wait ends.
    /// </summary>
    private IEnumerator UpdateGameUICoroutine()
    {
        bool displayEnd = false;

        Action<Scene> scrollEndCallback = delegate(Scene s)
        {
            displayEnd = true;
        };
        Scene mainScene = SceneManager.Singleton.GetScene(SceneType.Main);
        SceneManager.Singleton.OnScrollToSceneEnd += scrollEndCallback;
        SceneManager.Singleton.ScrollToScene(mainScene);

        while (!displayEnd)
        {
            yield return null;
        }

        SceneManager.Singleton.OnScrollToSceneEnd -= scrollEndCallback;

        displayEnd = false;

        // Runs partway through the counter animation, so the info panel and City's level change
        // while the counter turns rather than before it.
        Action setCallback = delegate()
        {
            UpdateGameInfo();
            UpdateCityLevel();
        };

        Action endCallback = delegate()
        {
            displayEnd = true;
        };

        m_turnUI.OnTurnChange += setCallback;
        m_turnUI.OnTurnChangeEnd += endCallback;

        // Sets the new count on the turn UI, which starts the animation that raises OnTurnChange
        // and OnTurnChangeEnd.
        UpdateGameTurn();

        while (!displayEnd)
        {
            yield return null;
        } 

        m_turnUI.OnTurnChange -= setCallback;
        m_turnUI.OnTurnChangeEnd -= endCallback;

        SoundManager.Singleton.PlaySound("new_turn");

        yield return StartCoroutine(ShowGameTipCoroutine());

        // The button is shown disabled so it cannot be pressed until its slide-in tween finishes
        // and sets Showed.
        EnableGameUI(false);
        ShowGameUI(true);
        
        while (GameTurnUIState != UIState.Showed)
        {
            yield return null;
        }
 
        EnableGameUI(true);
        EnableModeUI(true);
        TouchManager.Singleton.Scrollable = true;
        TouchManager.Singleton.Pressable = true;

        if (OnNextTurnPostEvent != null)
        {
            OnNextTurnPostEvent();
        }

        // SaveGame is called only here, after a turn that did not end the game, so the file holds
        // the state at the start of the next turn.
        SaveGame();
    }

    /// <summary>
    /// Resolves one turn. It zeroes the per-turn accumulators, lets OnNextTurnBeginEvent listeners
    /// refill them, then settles power, resources, pollution, income, happiness and population
    /// growth in that order. Finally it advances the turn counter and either ends the game or
    /// starts the turn presentation.
    /// </summary>
    private void OnNextTurn()
    {
        if (OnNextTurnPreEvent != null)
        {
            OnNextTurnPreEvent();
        }

        m_powerProduct = 0;
        m_powerProductFactor = 0;
        m_powerCost = 0;
        m_powerCostFactor = 0;

        m_happinessFactor = 0;

        // This turn's pollution is rebuilt from zero by the listeners, so the running total is
        // kept here and added back after the factor is applied.
        float lastPollution = m_pollution;
        m_pollution = 0;
        m_pollutionFactor = 0;

        m_tourism = 0;
        m_tourismFactor = 0;

        m_moneyEarn = 0;
        m_moneyCost = 0;

        m_pollutionIncrease = 0;
        m_pollutionDecrease = 0;
        m_powerUnhappiness = 0;
        m_pollutionUnhappiness = 0;

        m_moneyEarnTourism = 0;
        m_moneyEarnRevenue = 0;
        m_moneyEarnPower = 0;
        m_moneyCostPower = 0;
        m_moneyCostResource = 0;
        m_moneyCostCarbon = 0;

        DidProspected = false;

        // Listeners contribute through UpdatePower, UpdatePollution, UpdateTourism, the factor
        // methods and the coal and gas counts; all math below depends on their totals.
        if (OnNextTurnBeginEvent != null)
        {
            OnNextTurnBeginEvent();
        }

        // Population demand is added after the listeners' power costs. For example, 10000 people
        // at 0.001 with factor 1.2 add 12.
        m_powerCost += m_population * m_powerCostEachPerson * GetPowerCostEachPersonFactor();

        m_powerProduct *= (1 + m_powerProductFactor);
        m_powerCost *= (1 + m_powerCostFactor);
        // Example: production 8 and cost 10 give powerLeft = -2; at a drawn price of 5 the city
        // pays 10 below.
        float powerLeft = m_powerProduct - m_powerCost;
        float powerPrice = UnityEngine.Random.Range(m_powerMarketPriceRange.x, m_powerMarketPriceRange.y);
        if (powerLeft < 0)
        {
            m_money += powerPrice * powerLeft;
            m_moneyCost += powerPrice * -powerLeft;
            m_moneyCostPower += powerPrice * -powerLeft;
        }
        else
        {
            // A surplus sells at the drawn price scaled by GetPowerPriceFactor. For example, 4
            // units at price 5 and factor 0.8 earn 16.
            float earnMoney = powerPrice * GetPowerPriceFactor(powerLeft) * powerLeft;
            m_money += earnMoney;
            m_moneyEarn += earnMoney;
            m_moneyEarnPower += earnMoney;
        }

        // A negative count means more coal was used than held. For example, -3 at price 20 costs
        // 60, and the count resets to 0.
        if (m_coalCount < 0)
        {
            float coalPrice = UnityEngine.Random.Range(m_coalMarketPriceRange.x, m_coalMarketPriceRange.y);
            m_money += m_coalCount * coalPrice;
            m_moneyCost += -m_coalCount * coalPrice;
            m_moneyCostResource += -m_coalCount * coalPrice;
            m_coalCount = 0;
        } 

        if (m_gasCount < 0)
        {
            float gasPrice = UnityEngine.Random.Range(m_gasMarketPriceRange.x, m_gasMarketPriceRange.y);
            m_money += m_gasCount * gasPrice;
            m_moneyCost += -m_gasCount * gasPrice;
            m_moneyCostResource += -m_gasCount * gasPrice;
            m_gasCount = 0;
        }

        // The tourism rate accumulated this turn, scaled by its factor; it drives both income and
        // growth below.
        m_tourism *= (1 + m_tourismFactor);

        m_pollution *= (1 + m_pollutionFactor);
        // A non-positive result for this turn wipes the whole running total. For example, with
        // last = 30: +10 at factor 0.5 gives 15 + 30 = 45, while -5 gives 0.
        if (m_pollution <= 0)
        {
            m_pollution = 0;
        }
        else
        {
            m_pollution += lastPollution;
        }

        // Income from the population: taxes from m_localBodyRates and tourism from population ×
        // tourism rate × GetTourismIncomeFactor.
        float revenue = (m_population * m_localBodyRates * m_revenueFactor);
        float tourismEarn = (m_population * m_tourism * GetTourismIncomeFactor());
        // Negative tourism never costs money; its income floors at zero.
        if (tourismEarn < 0)
        {
            tourismEarn = 0;
        }
        m_money += (revenue + tourismEarn);
        if (revenue > 0)
        {
            m_moneyEarn += revenue;
            m_moneyEarnRevenue += revenue;
        }
        else
        {
            m_moneyCost += -revenue;
        }
        if (tourismEarn > 0)
        {
            m_moneyEarn += tourismEarn;
            m_moneyEarnTourism += tourismEarn;
        }
        else
        {
            m_moneyCost += -tourismEarn;
        }
        
        // Happiness is an equal three-way blend: a clean-air share, a power-supply share and a
        // constant third. Example: pollution 40 of max 100 gives rate 0.6, and a 2-unit shortfall
        // on cost 10 gives rate 0.8, so happiness = 0.2 + 0.2667 + 0.3333 = 0.8.
        float pollution = Mathf.Clamp(m_pollution, 0, m_maxPollution);
        float pollutionRate = 1 - pollution / m_maxPollution;
        float powerRate = 1 - (powerLeft < 0 ? -powerLeft / m_powerCost : 0);
        m_happiness = 0.33333333f * pollutionRate + 0.33333333f * powerRate + 0.33333333333f;

        // How much happiness each cause removed; in the example above, power removes 0.2 / 3 ≈
        // 0.067 and pollution 0.4 / 3 ≈ 0.133.
        m_powerUnhappiness = (1 - powerRate) / 3;
        m_pollutionUnhappiness = (1 - pollutionRate) / 3;

        m_happiness *= (1 + m_happinessFactor);
        // The factor can push the raw value past 1, so the result is clamped back into [0, 1].
        m_happiness = Mathf.Clamp01(m_happiness);

        m_growthRate = GetTourismGrowthFactor();
        // The cast truncates toward zero. For example, 10000 × 0.0333 adds 333, and 10000 × -0.05
        // removes 500.
        int addPopulation = (int)(m_population * m_growthRate);
        m_population += addPopulation;

        // The new level is stored but pushed to City only during the turn animation in
        // UpdateGameUICoroutine.
        m_cityLevel = GetCityLevel(m_population); 

        if (OnNextTurnEndEvent != null)
        {
            OnNextTurnEndEvent();
        }

        // The count is incremented before the end check, so reaching m_maxTurnCount ends the game
        // on that same turn. Money of exactly 0 passes this check, but at the turn limit GameEnd
        // counts it as a loss.
        m_curTurnCount++;

        if (m_money < 0 || m_population < m_lowerPopulationThreshold || m_curTurnCount >= m_maxTurnCount)
        {
            GameEnd();
        }
        else
        {
            StartCoroutine(UpdateGameUICoroutine());
        }
    }

    /// <summary>
    /// Population-keyed scale on per-person demand; 1 when no range matches.
    /// </summary>
    private float GetPowerCostEachPersonFactor()
    {
        for (int i = 0; i < m_powerCostEachPersonFactors.Length; ++i)
        {
            if (m_powerCostEachPersonFactors[i].InRange(m_population))
            {
                return m_powerCostEachPersonFactors[i].value;
            }
        }
        return 1.0f;
    }

    /// <summary>
    /// Called only with a non-negative surplus; the first matching range sets the price multiplier,
    /// with 1 as the default.
    /// </summary>
    private float GetPowerPriceFactor(float powerLeft)
    {
        AssertUtil.Assert(powerLeft >= 0);

        for (int i = 0; i < m_powerPriceFactors.Length; ++i)
        {
            if (m_powerPriceFactors[i].InRange(powerLeft))
            {
                return m_powerPriceFactors[i].value;
            }
        }
        return 1.0f;
    }

    /// <summary>
    /// Combines the global tourism income factor with the first population-matched entry. For
    /// example, 1.0 × 1.5 gives 1.5.
    /// </summary>
    private float GetTourismIncomeFactor()
    {
        float populationFactor = 1.0f;
        for (int i = 0; i < m_tourismIncomeFactors.Length; ++i)
        {
            if (m_tourismIncomeFactors[i].InRange(m_population))
            {
                populationFactor = m_tourismIncomeFactors[i].value;
                break;
            }
        }
        return m_tourismIncomeFactor * populationFactor;
    }

    /// <summary>
    /// Returns the growth rate. When both factors are non-negative it is their product, for example
    /// tourism 0.02 × level factor 1.5 × happiness factor 2 = 0.06. When either is negative it
    /// returns the smaller one, so tourism 0.03 with happiness factor -0.05 gives -0.05 rather than
    /// a product.
    /// </summary>
    private float GetTourismGrowthFactor()
    {
        float happinessFactor = 1.0f;
        for (int i = 0; i < m_happinessGrowthFactors.Length; ++i)
        {
            if (m_happinessGrowthFactors[i].InRange(m_happiness))
            {
                happinessFactor = m_happinessGrowthFactors[i].value;
                break;
            }
        }
        float cityLevelFactor = 1.0f;
        for (int i = 0; i < m_tourismGrowthFactors.Length; ++i)
        {
            if (m_tourismGrowthFactors[i].InRange(m_cityLevel))
            {
                cityLevelFactor = m_tourismGrowthFactors[i].value;
                break;
            }
        }
        float tourismFinalFactor = m_tourism * cityLevelFactor;
        if (tourismFinalFactor < 0 || happinessFactor < 0)
        {
            return Mathf.Min(tourismFinalFactor, happinessFactor);
        }
        else
        {
            return tourismFinalFactor * happinessFactor;
        }
    }

    /// <summary>
    /// Toggles interaction only (the info-panel collider, the turn UI and the menu button);
    /// visibility is handled separately by ShowGameUI.
    /// </summary>
    public void EnableGameUI(bool enable)
    {
        EnableGameInfo(enable);
        EnableGameTurn(enable);
        m_menuButton.isEnabled = enable;
    }

    /// <summary>
    /// Showing brings back only the turn button, while hiding tucks away both the turn button and
    /// the info panel. The info panel is shown again only by dragging it down.
    /// </summary>
    public void ShowGameUI(bool show)
    {
        if (!show)
        {
            ShowGameInfo(show);
        }
        ShowGameTurn(show);
    }

    /// <summary>
    /// Forwards to the mode UI, which owns the per-mode indicators.
    /// </summary>
    public void SetIndicator(GameMode mode, int value)
    {
        m_modeUI.SetIndicator(mode, value);
    }

    private void OnGameInfoUIDragUp()
    {
        ShowGameInfo(false);
    }

    private void OnGameInfoUIDragDown()
    {
        ShowGameInfo(true);
    }

    private void EnableGameInfo(bool enable)
    {
        // With the collider off, the panel receives no drag events, so it cannot be slid while
        // input is locked.
        m_infoUI.collider.enabled = enable;    
    }

    /// <summary>
    /// Requests for the state the panel is in, or is moving to, are ignored. A reverse request made
    /// while the tween is still running trips the assert.
    /// </summary>
    private void ShowGameInfo(bool show)
    {
        if (show && (GameInfoUIState == UIState.Showed || GameInfoUIState == UIState.Showing))
            return;
        if (!show && (GameInfoUIState == UIState.Hided || GameInfoUIState == UIState.Hiding))
            return;

        if (show)
        {
            AssertUtil.Assert(GameInfoUIState == UIState.Hided);
            GameInfoUIState = UIState.Showing;
            // The target position is absolute, computed once in Start, so repeated show and hide
            // cycles do not drift.
            HOTween.To(m_infoUI.transform, m_uiShowDuration, new TweenParms().Prop("localPosition", m_gameInfoUIShowPosition).OnComplete(delegate()
            {
                GameInfoUIState = UIState.Showed;
            }));
        }
        else
        {
            AssertUtil.Assert(GameInfoUIState== UIState.Showed);
            GameInfoUIState = UIState.Hiding;
            HOTween.To(m_infoUI.transform, m_uiHideDuration, new TweenParms().Prop("localPosition", m_gameInfoUIHidePosition).OnComplete(delegate()
            {
                GameInfoUIState = UIState.Hided;
            }));
        }
    }

    private void EnableGameTurn(bool enable)
    {
        m_turnUI.Enabled = enable;
    }

    /// <summary>
    /// Uses the same state machine as ShowGameInfo: requests for the current or pending state
    /// return early, and the tween's OnComplete sets the final state.
    /// </summary>
    private void ShowGameTurn(bool show)
    {
        if (show && (GameTurnUIState == UIState.Showed || GameTurnUIState == UIState.Showing))
            return;
        if (!show && (GameTurnUIState == UIState.Hided || GameTurnUIState == UIState.Hiding))
            return;

        GameObject button = m_turnUI.TurnButton;
        Vector3 pos = m_gameTurnUIPosition;

        if (show)
        {
            AssertUtil.Assert(GameTurnUIState == UIState.Hided);
            GameTurnUIState = UIState.Showing;
            HOTween.To(button.transform, m_uiShowDuration, new TweenParms().Prop("localPosition", pos).OnComplete(
                delegate()
                {
                    GameTurnUIState = UIState.Showed;
                }));
        }
        else
        {
            AssertUtil.Assert(GameTurnUIState == UIState.Showed);
            GameTurnUIState = UIState.Hiding;
            // Slides left by the sprite width measured in Start, taking the button its own width
            // to the left.
            HOTween.To(button.transform, m_uiHideDuration, new TweenParms().Prop("localPosition", pos - new Vector3(m_gameTurnUIDisplacement, 0, 0)).OnComplete(
                delegate()
                {
                    GameTurnUIState = UIState.Hided;
                }));
        }
    }

    /// <summary>
    /// Snapshot for the UI and records. Pollution is reported as a fraction of m_maxPollution, so
    /// 40 of 100 appears as 0.4.
    /// </summary>
    private GameInfoData GetGameInfoData()
    {
        return new GameInfoData()
        {
            PlayerName = m_playerName,
            Population = m_population,
            Happiness = m_happiness,
            PowerUnhappiness = m_powerUnhappiness,
            PollutionUnhappiness = m_pollutionUnhappiness,
            Money = m_money,
            MoneyEarn = m_moneyEarn,
            MoneyEarnTourism = m_moneyEarnTourism,
            MoneyEarnRevenue = m_moneyEarnRevenue,
            MoneyEarnPower = m_moneyEarnPower,
            MoneyCost = m_moneyCost,
            MoneyCostPower = m_moneyCostPower,
            MoneyCostResource = m_moneyCostResource,
            MoneyCostCarbon = m_moneyCostCarbon,
            LocalBodyRate = m_localBodyRates,
            CoalCount = m_coalCount,
            GasCount = m_gasCount,
            PowerProduct = m_powerProduct,
            PowerCost = m_powerCost,
            Pollution = m_pollution / m_maxPollution,
            PollutionIncrease = m_pollutionIncrease,
            PollutionDecrease = m_pollutionDecrease,
            Tourism = m_tourism,
            GrowthRate = m_growthRate,
            CityLevel = m_cityLevel,
        };
    }

    public void UpdateGameInfo()
    {
        m_infoUI.Data = GetGameInfoData();
    }

    private void UpdateGameTurn()
    {
        m_turnUI.TurnCount = m_curTurnCount;
    }

    /// <summary>
    /// Spends only when the balance stays strictly positive; with 100 held, a cost of 100 is
    /// refused and nothing changes.
    /// </summary>
    public bool TryCostMoney(float moneyToCost)
    {
        if (m_money > moneyToCost)
        {
            m_money -= moneyToCost;
            m_moneyCost += moneyToCost;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unchecked spending that can drive the balance negative; the end of the next OnNextTurn then
    /// ends the game as a loss unless income restores it.
    /// </summary>
    public void CostMoney(float moneyToCost)
    {
        m_money -= moneyToCost;
        m_moneyCost += moneyToCost;
    }

    /// <summary>
    /// Like CostMoney, but also adds to the carbon breakdown shown in the info panel.
    /// </summary>
    public void CostCarbonMoney(float moneyToCost)
    {
        m_money -= moneyToCost;
        m_moneyCost += moneyToCost;
        m_moneyCostCarbon += moneyToCost;
    }

    /// <summary>
    /// Adds only to the earnings total, not to the tourism, revenue or power breakdowns.
    /// </summary>
    public void EarnMoney(float moneyToEarn)
    {
        m_money += moneyToEarn;
        m_moneyEarn += moneyToEarn;
    }

    /// <summary>
    /// The sign routes the value: positive adds production, and anything else adds its magnitude to
    /// consumption.
    /// </summary>
    public void UpdatePower(float powerInfluence)
    {
        if (powerInfluence > 0)
        {
            m_powerProduct += powerInfluence;
        }
        else
        {
            m_powerCost += -powerInfluence;
        }
    }

    /// <summary>
    /// Adds to this turn's tourism rate, which OnNextTurn zeroes before OnNextTurnBeginEvent.
    /// </summary>
    public void UpdateTourism(float tourismInfluence)
    {
        m_tourism += tourismInfluence;
    }

    /// <summary>
    /// Keeps the net change and separate gross tallies. For example, +5 then -2 leaves pollution up
    /// 3, increase 5 and decrease 2.
    /// </summary>
    public void UpdatePollution(float pollutionInfluence)
    {
        m_pollution += pollutionInfluence;
        if (pollutionInfluence > 0)
        {
            m_pollutionIncrease += pollutionInfluence;
        }
        else
        {
            m_pollutionDecrease += -pollutionInfluence;
        }
    }

    /// <summary>
    /// Negative values consume coal; a stock left below zero is bought at market price in
    /// OnNextTurn.
    /// </summary>
    public void UpdateCoal(int coalInfluence)
    {
        m_coalCount += coalInfluence;
    }

    public void UpdateGas(int gasInfluence)
    {
        m_gasCount += gasInfluence;
    }

    /// <summary>
    /// Each factor is applied as (1 + factor), so the assert keeps the multiplier from going
    /// negative; adding -0.6 twice reaches -1.2 and trips it.
    /// </summary>
    public void UpdatePowerProductFactor(float powerProductFactor)
    {
        m_powerProductFactor += powerProductFactor;
        AssertUtil.Assert(m_powerProductFactor >= -1.0f);
    }

    public void UpdatePowerCostFactor(float powerCostFactor)
    {
        m_powerCostFactor += powerCostFactor;
        AssertUtil.Assert(m_powerCostFactor >= -1.0f);
    }

    public void UpdateHappinessFactor(float happinessFactor)
    {
        m_happinessFactor += happinessFactor;
        AssertUtil.Assert(m_happinessFactor >= -1.0f);
    }

    public void UpdatePollutionFactor(float pollutionFactor)
    {
        m_pollutionFactor += pollutionFactor;
        AssertUtil.Assert(m_pollutionFactor >= -1.0f);
    }

    public void UpdateTourismFactor(float toursimFactor)
    {
        m_tourismFactor += toursimFactor;
        AssertUtil.Assert(m_tourismFactor >= -1.0f);
    }

    /// <summary>
    /// Unlike OnNextTurn, this pushes a level change to City immediately.
    /// </summary>
    public void UpdatePopulation(int population)
    {
        m_population += population;
        int level = GetCityLevel(m_population);
        if (m_cityLevel != level)
        {
            m_cityLevel = level;
            UpdateCityLevel();
        }
    }

    /// <summary>
    /// Returns the first range whose value equals the level, or a default ValueRange when no entry
    /// has that level.
    /// </summary>
    public ValueRange GetCityLevelPopulation(int level)
    {
        for (int i = 0; i < m_populationLevels.Length; ++i)
        {
            if ((int)m_populationLevels[i].value == level)
            {
                return m_populationLevels[i];
            }
        }

        return new ValueRange();
    }

    public void UpdatePlayerName(string playerName)
    {
        m_playerName = playerName;
    }

    /// <summary>
    /// Locks all input, then picks the outcome. A win needs money above 0 and population at least
    /// m_lowerPopulationThreshold, so ending the turn limit with exactly 0 money is a loss.
    /// </summary>
    private void GameEnd()
    {
        EnableGameState(false);
        EnableModeUI(false);
        ShowGameUI(false);

        if (m_money > 0 && m_population >= m_lowerPopulationThreshold)
        {
            StartCoroutine(GameWinCoroutine());
        }
        else
        {
            StartCoroutine(GameLoseCoroutine());
        }
    }

    /// <summary>
    /// Win sequence: it scrolls to the main scene, shows the win message for 2 seconds, fires the
    /// win events, stores a GameRecord, captures the scene, and then shows the score panel until
    /// confirmed, allowing any number of shares before it loads the main scene.
    /// </summary>
    private IEnumerator GameWinCoroutine()
    {
        bool displayEnd = false;

        Action<Scene> scrollEndCallback = delegate(Scene s){
            displayEnd = true;
        };
        Scene mainScene = SceneManager.Singleton.GetScene(SceneType.Main);
        SceneManager.Singleton.OnScrollToSceneEnd += scrollEndCallback;
        SceneManager.Singleton.ScrollToScene(mainScene);

        while (!displayEnd)
        {
            yield return null;
        }

        SceneManager.Singleton.OnScrollToSceneEnd -= scrollEndCallback;

        SoundManager.Singleton.PlaySound("win");

        yield return m_gameMessageUI.ShowMessage(m_winMessage, 2);

        if (OnGameWinEvent != null)
        {
            OnGameWinEvent();
        }

        if (OnGameWinPostEvent != null)
        {
            OnGameWinPostEvent();
        }

        // Saves the building layout; the returned path is stored as the record's Config.
        string savePath = OperationObjectConfig.Singleton.Save();

        GameInfoData gameInfo = Info;
        // Values come from a single Info snapshot, so Pollution is stored already divided by
        // m_maxPollution.
        GameRecordManager.Singleton.AddRecord(new GameRecord()
        {
            Player = m_playerName,
            Happiness = gameInfo.Happiness,
            PowerProduct = gameInfo.PowerProduct,
            PowerCost = gameInfo.PowerCost,
            Pollution = gameInfo.Pollution,
            CityLevel = gameInfo.CityLevel,
            Money = gameInfo.Money,
            OverallScore = GameScore.Singleton.OverallScore,
            PopulationScore = GameScore.Singleton.PopulationScore,
            PowerScore = GameScore.Singleton.PowerScore,
            PollutionScore = GameScore.Singleton.PollutionScore,
            HappinessScore = GameScore.Singleton.HappinessScore,
            EmissionScore = GameScore.Singleton.EmissionScore,
            Config = savePath,
        });

        // Runs before the score panel and share button are activated.
        yield return SceneCaptureManager.Singleton.CaptureScene();

        bool scoreConfirm = false;
        Action confirmCallback = delegate()
        {
            scoreConfirm = true;
        };
        m_scoreUI.OnConfirm += confirmCallback;

        m_scoreUI.OverallScore = GameScore.Singleton.OverallScore;
        m_scoreUI.PopulationScore = GameScore.Singleton.PopulationScore;
        m_scoreUI.PowerScore = GameScore.Singleton.PowerScore;
        m_scoreUI.PollutionScore = GameScore.Singleton.PollutionScore;
        m_scoreUI.HappinessScore = GameScore.Singleton.HappinessScore;
        m_scoreUI.EmissionScore = GameScore.Singleton.EmissionScore;

        bool shareGame = false;
        EventDelegate.Callback shareCallback = delegate()
        {
            shareGame = true;
        };
        m_shareButton.onClick.Add(new EventDelegate(shareCallback));

        m_scoreUI.gameObject.SetActive(true);
        m_shareButton.gameObject.SetActive(true);

        // Confirm is checked before share on each frame. A share hides the score UI for the whole
        // share coroutine, then restores it and clears the flag so another share can follow.
        while (true)
        {
            if (scoreConfirm)
            {
                break;
            }
            if (shareGame)
            {
                m_scoreUI.gameObject.SetActive(false);
                m_shareButton.gameObject.SetActive(false);

                yield return StartCoroutine(GameShareCoroutine());

                m_scoreUI.gameObject.SetActive(true);
                m_shareButton.gameObject.SetActive(true);

                shareGame = false;
            }
            yield return null;
        }

        Application.LoadLevel(m_mainSceneName);
    }

    /// <summary>
    /// Authorizes with the share service, then posts. The message panel shows progress and then the
    /// result for 2 seconds. Both waits poll a local result that stays Begin until the service's
    /// event callback fires.
    /// </summary>
    private IEnumerator GameShareCoroutine()
    {
        ResponseState authResult = ResponseState.Begin;
        Action<ResponseState> authCallback = delegate(ResponseState state)
        {
            authResult = state;
        };
        SinaWeiboShare.Singleton.OnAuthorizeEvent += authCallback;
        SinaWeiboShare.Singleton.Authorize();

        m_gameMessageUI.Message = m_gameSharingInfo;
        m_gameMessageUI.gameObject.SetActive(true);

        while (authResult == ResponseState.Begin)
        {
            yield return null;
        }

        // A cancelled or failed authorization skips the post and reports failure.
        if (authResult == ResponseState.Cancel || authResult == ResponseState.Fail)
        {
            m_gameMessageUI.Message = m_gameShareFailInfo;
        }
        else
        {
            SinaWeiboShare.Singleton.OnAuthorizeEvent -= authCallback;

            ResponseState shareResult = ResponseState.Begin;
            Action<ResponseState> shareCallback = delegate(ResponseState state)
            {
                shareResult = state;
            };

            SinaWeiboShare.Singleton.OnShareEvent += shareCallback;
            SinaWeiboShare.Singleton.Share();

            while (shareResult == ResponseState.Begin)
            {
                yield return null;
            }

            if (shareResult == ResponseState.Success)
            {
                m_gameMessageUI.Message = m_gameShareSuccessInfo;
            }
            else
            {
                m_gameMessageUI.Message = m_gameShareFailInfo;
            }
            SinaWeiboShare.Singleton.OnShareEvent -= shareCallback;
        }

        yield return new WaitForSeconds(2);
        m_gameMessageUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loss sequence: it refreshes the HUD to the final numbers, shows the fail panel with a cause,
    /// fires OnGameLoseEvent, and loads the main scene after confirmation.
    /// </summary>
    private IEnumerator GameLoseCoroutine()
    {
        SoundManager.Singleton.PlaySound("lose");

        UpdateGameInfo();
        UpdateGameTurn();

        EnableGameState(false);
        EnableModeUI(false);

        bool isConfirmed = false;
        m_failUI.OnConfirm += delegate()
        {
            isConfirmed = true;
        };

        // Money at or below zero is reported as bankruptcy, and any other loss as a ghost city;
        // for example, money 50 with population under the threshold gives the ghost-city text.
        if (m_money <= 0)
        {
            m_failUI.Info = m_bankruptInfo;
        }
        else
        {
            m_failUI.Info = m_ghostCityInfo;
        }

        m_failUI.gameObject.SetActive(true);

        if (OnGameLoseEvent != null)
        {
            OnGameLoseEvent();
        }
        
        while (!isConfirmed)
        {
            yield return null;
        }

        Application.LoadLevel(m_mainSceneName);
    }

    /// <summary>
    /// Returning to construction from any other panel closes that panel, shows the scene again and
    /// restores input; it does nothing if construction is already active.
    /// </summary>
    private void OnConstructMode()
    {
        switch (m_mode)
        {
            case GameMode.Construct:
                break;

            case GameMode.Trade:
                {
                    EnableGameState(true);
                    SceneManager.Singleton.Show(true);
                    CarbonManager.Singleton.ShowMarketUI(false);
                }
                m_mode = GameMode.Construct;
                break;

            case GameMode.Card:
                {
                    EnableGameState(true);
                    SceneManager.Singleton.Show(true);
                    CardManager.Singleton.ShowCardUI(false);
                }
                m_mode = GameMode.Construct;
                break;

            case GameMode.Event:
                {
                    EnableGameState(true);
                    SceneManager.Singleton.Show(true);
                    EventManager.Singleton.ShowEventUI(false);
                }
                m_mode = GameMode.Construct;
                break;
        }
    }

    /// <summary>
    /// Leaving construction locks input and hides the scene. Switching from another panel only
    /// swaps panels, because input is already locked. The card and event handlers below follow the
    /// same pattern.
    /// </summary>
    private void OnTradeMode()
    {
        switch (m_mode)
        {
            case GameMode.Construct:
                {
                    EnableGameState(false);
                    SceneManager.Singleton.Show(false);
                    CarbonManager.Singleton.ShowMarketUI(true);
                }
                m_mode = GameMode.Trade;
                break;

            case GameMode.Trade:
                break;

            case GameMode.Card:
                {
                    CardManager.Singleton.ShowCardUI(false);
                    CarbonManager.Singleton.ShowMarketUI(true);
                }
                m_mode = GameMode.Trade;
                break;

            case GameMode.Event:
                {
                    EventManager.Singleton.ShowEventUI(false);
                    CarbonManager.Singleton.ShowMarketUI(true);
                }
                m_mode = GameMode.Trade;
                break;
        }
    }

    private void OnCardMode()
    {
        switch (m_mode)
        {
            case GameMode.Construct:
                {
                    EnableGameState(false);
                    SceneManager.Singleton.Show(false);
                    CardManager.Singleton.ShowCardUI(true);
                }
                m_mode = GameMode.Card;
                break;

            case GameMode.Trade:
                {
                    CarbonManager.Singleton.ShowMarketUI(false);
                    CardManager.Singleton.ShowCardUI(true);
                }
                m_mode = GameMode.Card;
                break;

            case GameMode.Card:
                break;

            case GameMode.Event:
                {
                    EventManager.Singleton.ShowEventUI(false);
                    CardManager.Singleton.ShowCardUI(true);
                }
                m_mode = GameMode.Card;
                break;
        }
    }

    private void OnEventMode()
    {
        switch (m_mode)
        {
            case GameMode.Construct:
                {
                    EnableGameState(false);
                    SceneManager.Singleton.Show(false);
                    EventManager.Singleton.ShowEventUI(true);
                }
                m_mode = GameMode.Event;
                break;

            case GameMode.Trade:
                {
                    CarbonManager.Singleton.ShowMarketUI(false);
                    EventManager.Singleton.ShowEventUI(true);
                }
                m_mode = GameMode.Event;
                break;

            case GameMode.Card:
                {
                    CardManager.Singleton.ShowCardUI(false);
                    EventManager.Singleton.ShowEventUI(true);
                }
                m_mode = GameMode.Event;
                break;

            case GameMode.Event:
                break;
        }
    }

    /// <summary>
    /// Shared gate for play input: scene scrolling and pressing, HUD interaction and HUD visibility
    /// together.
    /// </summary>
    private void EnableGameState(bool enable)
    {
        TouchManager.Singleton.Scrollable = enable;
        TouchManager.Singleton.Pressable = enable;
        EnableGameUI(enable);
        ShowGameUI(enable);
    }

    public void EnableModeUI(bool enable)
    {
        m_modeUI.Enabled = enable;
    }

    /// <summary>
    /// In view mode the message and detail-score button are hidden as well, so they don't show over
    /// the menu.
    /// </summary>
    private void OnGameMenu()
    {
        EnableGameState(false);
        EnableModeUI(false);

        if (m_state == GameState.Normal)
        {
            m_menuUI.ShowMenuUI();
        }
        else if (m_state == GameState.View)
        {
            m_gameMessageUI.gameObject.SetActive(false);
            m_detailScoreButton.gameObject.SetActive(false);
            m_menuUI.ShowMenuUI();
        }
    }

    /// <summary>
    /// The view branch restores only scrolling, the menu button and the view controls, since
    /// pressing is never enabled in view mode.
    /// </summary>
    private void OnGameResume()
    {
        if (m_state == GameState.Normal)
        {
            EnableGameState(true);
            EnableModeUI(true);
        }
        else if (m_state == GameState.View)
        {
            m_menuButton.isEnabled = true;
            TouchManager.Singleton.Scrollable = true;
            m_gameMessageUI.gameObject.SetActive(true);
            m_detailScoreButton.gameObject.SetActive(true);
        }
    }

    private void OnGameRestart()
    {
        Application.LoadLevel(m_mainSceneName);
    }

    private void OnGameSetting()
    {
        m_settingUI.ShowSettingUI();
    }

    /// <summary>
    /// Stores 1 or 0 under music_volume; the toggle also ends the menu session and restores
    /// controls the same way OnGameResume does.
    /// </summary>
    private void OnMusicSetting(bool musicTurnedOn)
    {
        PersistentGameData.Singleton.SetFloat("music_volume", musicTurnedOn ? 1 : 0);
        if (m_state == GameState.Normal)
        {
            EnableGameState(true);
            EnableModeUI(true);
        }
        else if (m_state == GameState.View)
        {
            m_menuButton.isEnabled = true;
            TouchManager.Singleton.Scrollable = true;
            m_gameMessageUI.gameObject.SetActive(true);
            m_detailScoreButton.gameObject.SetActive(true);
        }
    }

    private void OnSoundSetting(bool soundTurnedOn)
    {
        // Same as OnMusicSetting, for sound_volume.
        PersistentGameData.Singleton.SetFloat("sound_volume", soundTurnedOn ? 1 : 0);
        if (m_state == GameState.Normal)
        {
            EnableGameState(true);
            EnableModeUI(true);
        }
        else if (m_state == GameState.View)
        {
            m_menuButton.isEnabled = true;
            TouchManager.Singleton.Scrollable = true;
            m_gameMessageUI.gameObject.SetActive(true);
            m_detailScoreButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike resume, the view branch does not bring back the message or the detail-score button.
    /// </summary>
    private void OnGameSettingEnd()
    {
        if (m_state == GameState.Normal)
        {
            EnableGameState(true);
            EnableModeUI(true);
        }
        else if (m_state == GameState.View)
        {
            m_menuButton.isEnabled = true;
            TouchManager.Singleton.Scrollable = true;
        }
    }

    /// <summary>
    /// Writes game_save with five children, game_state, game_object, game_type, game_carbon and
    /// game_event, each filled from its owner's OnSave. PreLoadGame reads the same layout, so the
    /// element names must stay in step.
    /// </summary>
    private void SaveGame()
    {
        //save game config
        string gameSavePath = FileUtil.GetSaveFilePath("Save", "game_save", ".xml");
        XmlDocument saveFile = new XmlDocument();

        XmlElement gameSave = saveFile.CreateElement("game_save");
        saveFile.AppendChild(gameSave);

        ConfigDataContainer gameData = new ConfigDataContainer();
        OnSave(gameData);
        XmlElement gameState = saveFile.CreateElement("game_state");
        gameSave.AppendChild(gameState);
        ConvertConfigDataToXml(saveFile, gameState, gameData);

        ConfigDataContainer objectData = new ConfigDataContainer();
        OperationObjectController.Singleton.OnSave(objectData);
        XmlElement gameObject = saveFile.CreateElement("game_object");
        gameSave.AppendChild(gameObject);
        ConvertConfigDataToXml(saveFile, gameObject, objectData);

        ConfigDataContainer typeData = new ConfigDataContainer();
        OperationObjectTypeData.Singleton.OnSave(typeData);
        XmlElement gameType = saveFile.CreateElement("game_type");
        gameSave.AppendChild(gameType);
        ConvertConfigDataToXml(saveFile, gameType, typeData);

        ConfigDataContainer carbonData = new ConfigDataContainer();
        CarbonManager.Singleton.OnSave(carbonData);
        XmlElement gameCarbon = saveFile.CreateElement("game_carbon");
        gameSave.AppendChild(gameCarbon);
        ConvertConfigDataToXml(saveFile, gameCarbon, carbonData);

        ConfigDataContainer eventData = new ConfigDataContainer();
        EventManager.Singleton.OnSave(eventData);
        XmlElement gameEvent = saveFile.CreateElement("game_event");
        gameSave.AppendChild(gameEvent);
        ConvertConfigDataToXml(saveFile, gameEvent, eventData);

        //UTF8Encoding no preamble
        using (var xmlWriter = new XmlTextWriter(gameSavePath, new UTF8Encoding(false)) { Formatting = Formatting.Indented })
        {
            saveFile.Save(xmlWriter);
        }
    }

    /// <summary>
    /// Each section becomes a child element and each key becomes an attribute on it. Section and
    /// key names must therefore be valid XML names, or CreateElement and SetAttribute throw.
    /// </summary>
    private void ConvertConfigDataToXml(XmlDocument saveFile, XmlElement parent, ConfigDataContainer configData)
    {
        List<string> sections = configData.GetSections();
        for (int i = 0; i < sections.Count; ++i)
        {
            XmlElement section = saveFile.CreateElement(sections[i]);
            
            Dictionary<string, string> keys = configData.GetKeys(sections[i]);
            foreach (var pair in keys)
            {
                section.SetAttribute(pair.Key, pair.Value);
            }

            parent.AppendChild(section);
        }
    }

    /// <summary>
    /// Holds the five containers read from the save file, one per child element of game_save.
    /// </summary>
    private class GameLoadedData
    {
        public ConfigDataContainer InfoData
        {
            get;
            set;
        }
        public ConfigDataContainer ObjectData
        {
            get;
            set;
        }
        public ConfigDataContainer TypeData
        {
            get;
            set;
        }
        public ConfigDataContainer CarbonData
        {
            get;
            set;
        }
        public ConfigDataContainer EventData
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Reads the file written by SaveGame. The game_state section is applied at once through
    /// OnPreLoad, and the other four are kept in m_gameLoadedData for LoadGameCoroutine.
    /// </summary>
    private void PreLoadGame()
    {
        string gameSavePath = FileUtil.GetSaveFilePath("Save", "game_save", ".xml");
        XmlDocument saveFile = new XmlDocument();
        // With no resolver, loading the document fetches no external resources such as DTDs.
        saveFile.XmlResolver = null;
        saveFile.Load(gameSavePath);
        
        XmlNode gameSave = XmlUtil.GetChild(saveFile, "game_save");
 
        XmlNode gameState = XmlUtil.GetChild(gameSave, "game_state");
        m_gameLoadedData.InfoData = ConvertXmlToConfigData(gameState);
        OnPreLoad(m_gameLoadedData.InfoData);

        XmlNode gameObject = XmlUtil.GetChild(gameSave, "game_object");
        m_gameLoadedData.ObjectData = ConvertXmlToConfigData(gameObject);

        XmlNode gameType = XmlUtil.GetChild(gameSave, "game_type");
        m_gameLoadedData.TypeData = ConvertXmlToConfigData(gameType);

        XmlNode gameCarbon = XmlUtil.GetChild(gameSave, "game_carbon");
        m_gameLoadedData.CarbonData = ConvertXmlToConfigData(gameCarbon);

        XmlNode gameEvent = XmlUtil.GetChild(gameSave, "game_event");
        m_gameLoadedData.EventData = ConvertXmlToConfigData(gameEvent);
    }

    /// <summary>
    /// Inverse of ConvertConfigDataToXml: every child node becomes a section, and its attributes
    /// become string keys.
    /// </summary>
    private ConfigDataContainer ConvertXmlToConfigData(XmlNode parent)
    {
        ConfigDataContainer configData = new ConfigDataContainer();

        XmlNodeList sections = parent.ChildNodes;
        for (int i = 0; i < sections.Count; ++i)
        {
            configData.AddSection(sections[i].Name);
            XmlAttributeCollection keys = sections[i].Attributes;
            for (int j = 0; j < keys.Count; ++j)
            {
                configData.AddKeyString(sections[i].Name, keys[j].Name, keys[j].Value);
            }
        }

        return configData;
    }

    /// <summary>
    /// Shows the load message for 2 seconds with input locked, then restores the saved sections.
    /// Game's own OnLoad runs before the object controller's, type data's, carbon manager's and
    /// event manager's loads.
    /// </summary>
    private IEnumerator LoadGameCoroutine()
    {
        EnableGameState(false);
        EnableModeUI(false);

        yield return m_gameMessageUI.ShowMessage(m_loadGameMessage, 2);
 
        EnableGameState(true);
        EnableModeUI(true);

        OnLoad(m_gameLoadedData.InfoData);

        OperationObjectController.Singleton.OnLoad(m_gameLoadedData.ObjectData);

        OperationObjectTypeData.Singleton.OnLoad(m_gameLoadedData.TypeData); 

        CarbonManager.Singleton.OnLoad(m_gameLoadedData.CarbonData);

        EventManager.Singleton.OnLoad(m_gameLoadedData.EventData);
    }

    /// <summary>
    /// Stores each limit-building list as ';'-joined object indexes. For example, objects at
    /// indexes 3 and 7 give "3;7", and an empty list gives an empty string.
    /// </summary>
    public void OnSave(ConfigDataContainer data)
    {
        data.AddSection("limit_building");
        foreach (var pair in m_currentLimitBuildingTypes)
        {
            OperationObjectBuildType buildType = pair.Key;
            List<OperationObject> objectList = pair.Value;
            StringBuilder objectIndexList = new StringBuilder(string.Empty);
            if (objectList.Count > 0)
            {
                objectIndexList.Append(OperationObjectController.Singleton.OperationObjects.IndexOf(objectList[0]));
            }
            for (int i = 1; i < objectList.Count; ++i)
            {
                objectIndexList.Append(";");
                objectIndexList.Append(OperationObjectController.Singleton.OperationObjects.IndexOf(objectList[i]));
            }

            data.AddKeyString("limit_building", buildType.ToString(), objectIndexList.ToString());
        }

        data.AddSection("game_info");
        data.AddKeyString("game_info", "player_name", m_playerName);
        data.AddKeyFloat("game_info", "money", m_money);
        data.AddKeyInt("game_info", "population", m_population);
        data.AddKeyInt("game_info", "turn_count", m_curTurnCount);
        data.AddKeyFloat("game_info", "power_product", m_powerProduct);
        data.AddKeyFloat("game_info", "power_product_factor", m_powerProductFactor);
        data.AddKeyFloat("game_info", "power_cost", m_powerCost);
        data.AddKeyFloat("game_info", "power_cost_factor", m_powerCostFactor);
        data.AddKeyFloat("game_info", "happiness", m_happiness);
        data.AddKeyFloat("game_info", "happiness_factor", m_happinessFactor);
        data.AddKeyFloat("game_info", "pollution", m_pollution);
        data.AddKeyFloat("game_info", "pollution_factor", m_pollutionFactor);
        data.AddKeyFloat("game_info", "tourism", m_tourism);
        data.AddKeyFloat("game_info", "tourism_factor", m_tourismFactor);
        data.AddKeyFloat("game_info", "money_earn", m_moneyEarn);
        data.AddKeyFloat("game_info", "money_cost", m_moneyCost);
        data.AddKeyFloat("game_info", "pollution_increase", m_pollutionIncrease);
        data.AddKeyFloat("game_info", "pollution_decrease", m_pollutionDecrease);
        data.AddKeyFloat("game_info", "power_unhappiness", m_powerUnhappiness);
        data.AddKeyFloat("game_info", "pollution_unhappiness", m_pollutionUnhappiness);
        data.AddKeyFloat("game_info", "money_earn_tourism", m_moneyEarnTourism);
        data.AddKeyFloat("game_info", "money_earn_revenue", m_moneyEarnRevenue);
        data.AddKeyFloat("game_info", "money_earn_power", m_moneyEarnPower);
        data.AddKeyFloat("game_info", "money_cost_power", m_moneyCostPower);
        data.AddKeyFloat("game_info", "money_cost_resource", m_moneyCostResource);
        data.AddKeyFloat("game_info", "money_cost_carbon", m_moneyCostCarbon);
        data.AddKeyInt("game_info", "coal_count", m_coalCount);
        data.AddKeyInt("game_info", "gas_count", m_gasCount);
        data.AddKeyFloat("game_info", "growth_rate", m_growthRate);

        // Keeps the layout config path so OnPreLoad can hand it back through PersistentGameData.
        data.AddKeyString("game_info", "config_path", OperationObjectConfig.Singleton.ConfigPath);

        // GameScore writes its own keys into the same container.
        GameScore.Singleton.OnSave(data);
    }

    /// <summary>
    /// Runs during Awake. Only the scalar game_info values are restored here; limit buildings need
    /// the object list and are restored in OnLoad.
    /// </summary>
    private void OnPreLoad(ConfigDataContainer data)
    {
        m_playerName = data.GetKeyString("game_info", "player_name");
        m_money = data.GetKeyFloat("game_info", "money");
        m_population = data.GetKeyInt("game_info", "population");
        m_curTurnCount = data.GetKeyInt("game_info", "turn_count");
        m_powerProduct = data.GetKeyFloat("game_info", "power_product");
        m_powerProductFactor = data.GetKeyFloat("game_info", "power_product_factor");
        m_powerCost = data.GetKeyFloat("game_info", "power_cost");
        m_powerCostFactor = data.GetKeyFloat("game_info", "power_cost_factor");
        m_happiness = data.GetKeyFloat("game_info", "happiness");
        m_happinessFactor = data.GetKeyFloat("game_info", "happiness_factor");
        m_pollution = data.GetKeyFloat("game_info", "pollution");
        m_pollutionFactor = data.GetKeyFloat("game_info", "pollution_factor");
        m_tourism = data.GetKeyFloat("game_info", "tourism");
        m_tourismFactor = data.GetKeyFloat("game_info", "tourism_factor");
        m_moneyEarn = data.GetKeyFloat("game_info", "money_earn");
        m_moneyCost = data.GetKeyFloat("game_info", "money_cost");
        m_pollutionIncrease = data.GetKeyFloat("game_info", "pollution_increase");
        m_pollutionDecrease = data.GetKeyFloat("game_info", "pollution_decrease");
        m_powerUnhappiness = data.GetKeyFloat("game_info", "power_unhappiness");
        m_pollutionUnhappiness = data.GetKeyFloat("game_info", "pollution_unhappiness");
        m_moneyEarnTourism = data.GetKeyFloat("game_info", "money_earn_tourism");
        m_moneyEarnRevenue = data.GetKeyFloat("game_info", "money_earn_revenue");
        m_moneyEarnPower = data.GetKeyFloat("game_info", "money_earn_power");
        m_moneyCostPower = data.GetKeyFloat("game_info", "money_cost_power");
        m_moneyCostResource = data.GetKeyFloat("game_info", "money_cost_resource");
        m_moneyCostCarbon = data.GetKeyFloat("game_info", "money_cost_carbon");
        m_coalCount = data.GetKeyInt("game_info", "coal_count");
        m_gasCount = data.GetKeyInt("game_info", "gas_count");
        m_growthRate = data.GetKeyFloat("game_info", "growth_rate");

        string configPath = data.GetKeyString("game_info", "config_path");
        PersistentGameData.Singleton.SetString("game_config", configPath);
    }

    /// <summary>
    /// Rebuilds the limit-building lists by index into
    /// OperationObjectController.Singleton.OperationObjects. For example, "3;7" adds objects 3 and
    /// 7, and an empty value yields an empty list because empty entries are dropped by the split.
    /// </summary>
    public void OnLoad(ConfigDataContainer data)
    {
        Dictionary<string, string> limitBuildingTypes = data.GetKeys("limit_building");
        foreach (var pair in limitBuildingTypes)
        {
            OperationObjectBuildType buildType = OperationObjectTypeHelper.ParseBuildType(pair.Key);
            m_currentLimitBuildingTypes.Add(buildType, new List<OperationObject>());
            string[] objectIndexList = pair.Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < objectIndexList.Length; i++)
            {
                int objectIndex = int.Parse(objectIndexList[i]);
                m_currentLimitBuildingTypes[buildType].Add(OperationObjectController.Singleton.OperationObjects[objectIndex]);
            }
        }

        GameScore.Singleton.OnLoad(data);
    }

    /// <summary>
    /// Queues a tip; it appears after the next new-round message in ShowGameTipCoroutine.
    /// </summary>
    public void RequestTipMessage(string message, OperationObjectBaseConfirmUI.IndicatorType type)
    {
        m_tipDatas.Add(new TipData(type, message));
    }

    /// <summary>
    /// First start of a new game: input is locked while the pre-game tips play and the tutorial
    /// stays open until its cancel event, then play is unlocked.
    /// </summary>
    private IEnumerator GamePreStartCoroutine()
    {
        EnableGameState(false);
        EnableModeUI(false);

        m_tipDatas.AddRange(m_preGameTips);

        yield return StartCoroutine(ShowGameTipCoroutine());
        
        bool tutorialDisplayEnd = false;
        Action tutorialCancelCallback = delegate()
        {
            tutorialDisplayEnd = true;
        };
        m_tutorialUI.OnCancel += tutorialCancelCallback;
        m_tutorialUI.gameObject.SetActive(true);

        while (!tutorialDisplayEnd)
        {
            yield return null;
        }

        m_tutorialUI.OnCancel -= tutorialCancelCallback;
        m_tutorialUI.gameObject.SetActive(false);

        EnableGameState(true);
        EnableModeUI(true);
    }

    /// <summary>
    /// Always shows the new-round message first, then each queued tip for 1 second in order, and
    /// empties the queue so tips are shown only once.
    /// </summary>
    private IEnumerator ShowGameTipCoroutine()
    {
        float duration = 1;
        yield return m_gameMessageUI.ShowMessage(m_newRoundInfo, duration);

        for (int i = 0; i < m_tipDatas.Count; ++i)
        {
            yield return m_gameMessageUI.ShowMessage(m_tipDatas[i].message, duration, m_tipDatas[i].type);
        }
        m_tipDatas.Clear();
    }

    private void DebugOutput()
    {

    }
}
