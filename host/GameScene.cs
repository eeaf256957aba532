/*
 * Builds the running game's scene in one pass. The Game object comes first, then the NGUI layer
 * and a UI Root with its orthographic camera. Next come the message panel that the map and the
 * managers receive, and then the remaining panels. Last, the Game component gets its tuning values
 * and its references to those panels, given as field-name/value pairs. Each helper method creates
 * one panel under the UI Root and returns its controlling component so it can be wired into Game.
 * Once everything under the UI Root exists, every object below it, inactive ones included, moves
 * onto the NGUI layer before the decor is added.
 */
using UnityEngine;
using static Inspector;

static partial class Scenes
{
    /// <summary>The game: Game with its UIs, the map, and the managers of carbon, cards, events,
    /// score, capture, sharing and sound.</summary>
    static void GameScene()
    {
        // Made first, so that Game.Awake (which sets the config path of a loaded game) runs before
        // OperationObjectConfig.Awake reads it.
        Game game = Go("Game").AddComponent<Game>();

        // The layer name is checked first, so building the scene again does not register it a
        // second time.
        if (!LayerMask.Layers.Contains("NGUI"))
        {
            LayerMask.Layers.Add("NGUI");
        }
        GameObject ui = Go("UI Root");
        ui.transform.position = UiOrigin;
        // Half the screen height as orthographic size makes one unit one pixel. At a height of 720
        // the size is 360 and the camera sees 720 units top to bottom, which is why panels below
        // are placed at pixel-like offsets such as 600, 320.
        Add<Camera>(Go("ngui_camera", ui), "m_OrthographicSize", Screen.height / 2f);

        // Made before the map and the managers because both are handed this panel.
        GameMessageUI message = MessageUI(ui);
        GameMap(ui, message);
        GameManagers(ui, message);

        GameTurnUI turnUI = TurnUI(ui);
        GameInfoUI infoUI = InfoUI(ui);
        GameModeUI modeUI = ModeUI(ui);
        UIButton menuButton = Button(ui, "MenuButton", "Menu");
        // Placed near the top right corner, in the pixel units set up by the camera above.
        menuButton.transform.localPosition = new Vector3(600f, 320f, 0f);
        GameMenuUI menuUI = MenuUI(ui);
        GameSettingUI settingUI = SettingUI(ui);
        GameScoreUI scoreUI = ScoreUI(ui);
        // The panel's object is made before its component so the confirm dialog can be created as
        // its child and passed in.
        GameObject failGo = Go("FailUI", ui, false);
        GameFailUI failUI = Add<GameFailUI>(failGo, "m_baseConfirmUI", ConfirmUI(failGo, "Dialog"));
        GameTutorialUI tutorialUI = TutorialUI(ui);

        // The name prompt. The label is only scenery; the input field is wired into GameInputUI
        // and, through it, into GameInputName.
        GameObject inputGo = Go("InputUI", ui, false);
        Label(inputGo, "Prompt", "Your name, mayor?");
        GameInputUI inputUI = Add<GameInputUI>(inputGo, "m_input", Go("Name", inputGo).AddComponent<UIInput>());
        Add<GameInputName>(Go("GameInputName"), "m_inputUI", inputUI);

        // The four population ranges meet end to begin, covering 0 to 1000000 with values 1 to 4,
        // and the starting population of 5000 lies in the first. The five factor lists are left
        // empty. The tips are built with Elem against this same Game and its m_preGameTips field.
        Add<Game>(game.gameObject,
            "m_money", 3000f,
            "m_population", 5000,
            "m_maxTurnCount", 24,
            "m_localBodyRates", 0.05f,
            "m_lowerPopulationThreshold", 1000f,
            "m_powerMarketPriceRange", new Vector2(2f, 4f),
            "m_coalMarketPriceRange", new Vector2(1f, 2f),
            "m_gasMarketPriceRange", new Vector2(1f, 3f),
            "m_maxPollution", 100f,
            "m_populationLevels", new object[]
            {
                Range(0f, 8000f, 1f),
                Range(8000f, 15000f, 2f),
                Range(15000f, 30000f, 3f),
                Range(30000f, 1000000f, 4f),
            },
            "m_powerPriceFactors", new object[0],
            "m_happinessGrowthFactors", new object[0],
            "m_tourismIncomeFactors", new object[0],
            "m_powerCostEachPersonFactors", new object[0],
            "m_tourismGrowthFactors", new object[0],
            "m_turnUI", turnUI,
            "m_infoUI", infoUI,
            "m_modeUI", modeUI,
            "m_newRoundInfo", "A new month begins.",
            "m_winMessage", "Your term is over, and the city thrived!",
            "m_loseMessage", "The city has failed.",
            "m_loadGameMessage", "Loading your saved city...",
            "m_gameMessageUI", message,
            "m_mainSceneName", "main_menu",
            "m_scoreUI", scoreUI,
            "m_menuButton", menuButton,
            "m_menuUI", menuUI,
            "m_settingUI", settingUI,
            "m_bankruptInfo", "The city is bankrupt.",
            "m_ghostCityInfo", "Everyone has left: the city is a ghost town.",
            "m_failUI", failUI,
            "m_shareButton", Hidden(Button(ui, "ShareButton", "Share")),
            "m_gameSharingInfo", "Sharing your score...",
            "m_gameShareSuccessInfo", "Your score was shared.",
            "m_gameShareFailInfo", "Sharing failed.",
            "m_preGameTips", new object[]
            {
                Elem(game, "m_preGameTips", "type", OperationObjectBaseConfirmUI.IndicatorType.Build,
                    "message", "Tap a tile to see what you can do with it."),
                Elem(game, "m_preGameTips", "type", OperationObjectBaseConfirmUI.IndicatorType.Market,
                    "message", "Power costs carbon: keep an eye on your allowance."),
            },
            "m_tutorialUI", tutorialUI,
            "m_gameViewInfo", "A city from your records.",
            "m_detailScoreButton", Hidden(Button(ui, "DetailButton", "Scores")),
            "m_generalPictureButton", Hidden(Button(ui, "PictureButton", "Back to the city")),
            "m_closeViewButton", Hidden(Button(ui, "CloseButton", "Close")));

        // The true argument includes inactive objects, so hidden panels such as the menu and fail
        // UI also move to the NGUI layer, along with the root and the camera under it. This runs
        // after all panels exist, so anything parented to UI Root later keeps its own layer.
        foreach (Transform t in ui.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = LayerMask.NameToLayer("NGUI");
        }
        GameSceneDecor();
    }

    /// <summary>Where the UI Root and its camera stand, away from the map.</summary>
    static readonly Vector3 UiOrigin = new Vector3(10000f, 0f, 0f);

    static UIButton Hidden(UIButton button)
    {
        // Returns the button so the call can wrap Button inline inside a pair list.
        button.gameObject.SetActive(false);
        return button;
    }

    static ValueRange Range(float begin, float end, float value)
    {
        return new ValueRange { begin = begin, end = end, value = value };
    }

    static GameMessageUI MessageUI(GameObject ui)
    {
        // A dialog with no confirm mode serves as a plain message box. The UIPanel is added to the
        // same object and passed as the panel.
        GameObject go = Go("MessageUI", ui, false);
        OperationObjectBaseConfirmUI dialog = ConfirmUI(go, "Dialog");
        Set(dialog, "m_mode", OperationObjectBaseConfirmUI.ConfirmMode.None);
        return Add<GameMessageUI>(go, "m_confirmUI", dialog, "m_panel", go.AddComponent<UIPanel>());
    }

    static GameTurnUI TurnUI(GameObject ui)
    {
        GameObject go = Go("TurnUI", ui);
        UIButton next = Button(go, "NextTurn", "Next month", "next_turn_btn");
        next.transform.localPosition = new Vector3(560f, -300f, 0f);
        // The Year and Month labels sit at y -250. Their Next twins start transparent, 30 units
        // higher at -220. Year and Month are fetched back with Find because Place returns nothing,
        // so their names must match the Find strings.
        UILabel yearNext = Label(go, "YearNext", "");
        UILabel monthNext = Label(go, "MonthNext", "");
        yearNext.alpha = 0f;
        monthNext.alpha = 0f;
        Place(Label(go, "Year", ""), 420f, -250f);
        Place(Label(go, "Month", ""), 520f, -250f);
        Place(yearNext, 420f, -220f);
        Place(monthNext, 520f, -220f);
        // The end-of-month question needs both answers, hence the confirm-and-cancel mode.
        OperationObjectBaseConfirmUI confirm = ConfirmUI(go, "ConfirmUI", false);
        Set(confirm, "m_mode", OperationObjectBaseConfirmUI.ConfirmMode.ConfirmAndCancel);
        return Add<GameTurnUI>(go,
            "m_confirmInfo", "End this month?",
            "m_nextTurnButton", next,
            "m_yearLabel", go.transform.Find("Year").GetComponent<UILabel>(),
            "m_yearNextLabel", yearNext,
            "m_monthLabel", go.transform.Find("Month").GetComponent<UILabel>(),
            "m_monthNextLabel", monthNext,
            "m_confirmUI", confirm,
            "m_effectDuration", 1f);
    }

    static void Place(Component c, float x, float y)
    {
        c.transform.localPosition = new Vector3(x, y, 0f);
    }

    static GameInfoUI InfoUI(GameObject ui)
    {
        GameObject go = Go("InfoUI", ui);
        go.transform.localPosition = new Vector3(0f, 330f, 0f);
        // The collider is a 1280 by 60 strip centred on the bar at y 330.
        go.AddComponent<BoxCollider>().size = new Vector3(1280f, 60f, 0f);
        return Add<GameInfoUI>(go,
            "m_happyLabel", Label(go, "Happiness", ""),
            "m_powerLabel", Label(go, "Power", ""),
            "m_pollutionLabel", Label(go, "CleanAir", ""),
            "m_populationLabel", Label(go, "Level", ""),
            "m_moneyLabel", Label(go, "Money", ""));
    }

    static GameModeUI ModeUI(GameObject ui)
    {
        GameObject go = Go("ModeUI", ui);
        go.transform.localPosition = new Vector3(-580f, 0f, 0f);
        // Twenty slots: four entries (button field name, button, sprite field name, sprite) for
        // each of the four modes, then two pairs for the badges. Field names come from the
        // lower-cased mode, so Construct yields m_constructButton and m_constructActiveSprite.
        object[] pairs = new object[20];
        string[] modes = { "Construct", "Trade", "Card", "Event" };
        string[] titles = { "Build", "Market", "Cards", "Events" };
        for (int i = 0; i < modes.Length; i++)
        {
            UIButton button = Button(go, modes[i], titles[i]);
            // Buttons stack downward 100 apart: y 150, 50, -50, -150.
            button.transform.localPosition = new Vector3(0f, 150f - i * 100f, 0f);
            pairs[i * 4] = "m_" + modes[i].ToLower() + "Button";
            pairs[i * 4 + 1] = button;
            pairs[i * 4 + 2] = "m_" + modes[i].ToLower() + "ActiveSprite";
            pairs[i * 4 + 3] = Sprite(button.gameObject, "Active", "mode_active");
        }
        pairs[16] = "m_cardIndicator";
        // Badges are found by the button objects' names, so these strings must equal the Card and
        // Event entries in modes.
        pairs[17] = Label(go.transform.Find("Card").gameObject, "Badge", "");
        pairs[18] = "m_eventIndicator";
        pairs[19] = Label(go.transform.Find("Event").gameObject, "Badge", "");
        return Add<GameModeUI>(go, pairs);
    }

    static GameMenuUI MenuUI(GameObject ui)
    {
        GameObject go = Go("MenuUI", ui, false);
        Label(go, "Title", "Paused");
        // The music and sound buttons pass null text and a sprite name instead of a caption.
        return Add<GameMenuUI>(go,
            "m_resumeButton", Button(go, "Resume", "Resume"),
            "m_restartButton", Button(go, "Restart", "Main menu"),
            "m_musicSettingButton", Button(go, "Music", null, "music_off_btn"),
            "m_soundSettingButton", Button(go, "Sound", null, "sounds_off_btn"),
            "m_settingButton", Button(go, "Setting", "Settings"));
    }

    /// <summary>Six score panels in a centring grid inside a scroll view; the confirm panel shows the
    /// grade text of the centred one.</summary>
    static GameScoreUI ScoreUI(GameObject ui)
    {
        GameObject go = Go("ScoreUI", ui, false);
        GameObject view = Go("ScoreView", go);
        // The scroll area's collider is 1200 wide, the width of three 400-unit grid cells.
        view.AddComponent<BoxCollider>().size = new Vector3(1200f, 300f, 0f);
        view.AddComponent<UIScrollView>();
        GameObject gridGo = Go("Grid", view);
        UIGrid grid = gridGo.AddComponent<UIGrid>();
        grid.cellWidth = 400f;
        // UICenterOnChild makes the scroll view settle with one child panel centred.
        gridGo.AddComponent<UICenterOnChild>();
        object[] pairs =
        {
            "m_scoreGrid", grid,
            "m_overallScore", ScorePanel(gridGo, "Overall"),
            "m_populationScore", ScorePanel(gridGo, "Population"),
            "m_powerScore", ScorePanel(gridGo, "Power"),
            "m_pollutionScore", ScorePanel(gridGo, "Pollution"),
            "m_happinessScore", ScorePanel(gridGo, "Happiness"),
            "m_emissionScore", ScorePanel(gridGo, "Emission"),
            "m_preScoreIndicator", Sprite(go, "Previous", "arrow_left"),
            "m_postScoreIndicator", Sprite(go, "Next", "arrow_right"),
            "m_confirmUI", ConfirmUI(go, "Dialog"),
        };
        return Add<GameScoreUI>(go, pairs);
    }

    /// <summary>
    /// Twelve grades from best to worst, each turned into one sprite config in ScorePanel.
    /// </summary>
    static readonly string[] Grades = { "A+", "A", "A-", "B+", "B", "B-", "C+", "C", "C-", "D+", "D", "D-" };

    static BaseScoreInfoUI ScorePanel(GameObject grid, string name)
    {
        GameObject go = Go(name, grid);
        Label(go, "Title", name);
        BaseScoreInfoUI panel = Add<BaseScoreInfoUI>(go,
            "m_gradeLabel", Label(go, "Grade", ""),
            "m_gradeSprite", Sprite(go, "GradeIcon", ""));
        // Each grade maps to a sprite name, with the symbols replaced before lower-casing. A+
        // becomes grade_a_plus, B- becomes grade_b_minus and C stays grade_c.
        object[] configs = new object[Grades.Length];
        for (int i = 0; i < Grades.Length; i++)
        {
            configs[i] = Elem(panel, "m_gradeSpriteConfigs", "grade", Grades[i],
                "sprite", "grade_" + Grades[i].Replace("+", "_plus").Replace("-", "_minus").ToLower());
        }
        // The list is assigned only after the panel exists because Elem is given the panel and the
        // field that the entries belong to.
        Set(panel, "m_gradeSpriteConfigs", configs);
        return panel;
    }
}
