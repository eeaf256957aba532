/*
 * Builds each scene the scripts load by name. Register gives the engine one builder per scene
 * name, and each builder runs when its scene is loaded. A builder creates GameObjects through the
 * Inspector helpers and sets the private serialized fields of the game's components by name. The
 * widget helpers make the NGUI pieces that the builders pass as field values, so a widget must
 * exist before the Add or Set call that names it. Array and list fields are filled by building
 * each element with Elem against the same owner and field, then handing the whole object[] to Set,
 * which converts it to the field's type.
 */
using UnityEngine;
using static Inspector;

/// <summary>
/// The scenes the scripts load by name, built as their scene files would be: GameObjects with the
/// game's components and the inspector values the jobs need, in plain English.
/// </summary>
static partial class Scenes
{
    public static void Register()
    {
        // The builders are stored here, not run. The two logo entries share one builder, given the
        // screen size that sizes their sprites.
        Engine.RegisterScene("boot", Boot);
        Engine.RegisterScene("logo", () => Logo(1024, 768));
        Engine.RegisterScene("logo_wide", () => Logo(1280, 720));
        Engine.RegisterScene("main_menu", MainMenu);
        Engine.RegisterScene("loading", Loading);
        Engine.RegisterScene("rendering_scene", GameScene);
        DevScenes();
    }

    // ------------------------------------------------------------------ widgets

    public static UILabel Label(GameObject parent, string name, string text)
    {
        // AddComponent is used here rather than Add<T> because text is a public member and needs
        // no reflection.
        UILabel label = Go(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    public static UISprite Sprite(GameObject parent, string name, string spriteName, int width = 100, int height = 100)
    {
        UISprite sprite = Go(name, parent).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        sprite.width = width;
        sprite.height = height;
        return sprite;
    }

    /// <summary>An NGUI button: a sprite, a collider for the clicks, the click sound (a SoundManager
    /// of the scene plays it), and a label child when text is given.</summary>
    public static UIButton Button(GameObject parent, string name, string text, string spriteName = "button")
    {
        UISprite sprite = Sprite(parent, name, spriteName, 160, 60);
        // The collider matches the 160 by 60 sprite, so a click anywhere on the sprite reaches the
        // button.
        sprite.gameObject.AddComponent<BoxCollider>().size = new Vector3(160f, 60f, 0f);
        UIButton button = sprite.gameObject.AddComponent<UIButton>();
        // m_soundName is not public, so it is set by name through Add.
        Add<UIPlaySoundSimple>(sprite.gameObject, "m_soundName", "click");
        // Icon buttons pass null text and get no Label child. MainMenu's Music and Sound buttons
        // are made this way.
        if (text != null)
        {
            Label(sprite.gameObject, "Label", text);
        }
        return button;
    }

    public static UISlider Slider(GameObject parent, string name, int steps = 0)
    {
        GameObject go = Go(name, parent);
        // The collider keeps its default size.
        go.AddComponent<BoxCollider>();
        UISlider slider = go.AddComponent<UISlider>();
        // Zero is the default, and both sliders built in this file keep it.
        slider.numberOfSteps = steps;
        return slider;
    }

    // ------------------------------------------------------------------ boot, logo, loading

    /// <summary>The first scene: HOTween's set-up, the persistent settings and records, and the
    /// loader that picks the logo scene for the screen's aspect.</summary>
    static void Boot()
    {
        Add<Init>(Go("Init"));
        Add<PersistentGameData>(Go("PersistentGameData"));
        Add<GameRecordManager>(Go("GameRecordManager"));
        // The configs are set after Add because each element is built with Elem from the loader's
        // own field type.
        UnitySceneLoadManager loader = Add<UnitySceneLoadManager>(Go("UnitySceneLoadManager"));
        // The entries' aspects are 4/3 ≈ 1.333 and 16/9 ≈ 1.778. A 1024x768 screen has aspect
        // 1.333, the first entry's value, and a 1280x720 screen has 1.778, the second entry's
        // value.
        Set(loader, "m_loadConfigs", new object[]
        {
            Elem(loader, "m_loadConfigs", "targetAspect", 4f / 3f, "targetScene", "logo"),
            Elem(loader, "m_loadConfigs", "targetAspect", 16f / 9f, "targetScene", "logo_wide"),
        });
    }

    static void Logo(int width, int height)
    {
        GameObject logo = Go("Logo");
        SpriteRenderer renderer = logo.AddComponent<SpriteRenderer>();
        // The renderer is made first so it can be passed as the m_spriteRenderer value.
        GameLogoManager manager = Add<GameLogoManager>(logo, "m_spriteRenderer", renderer, "m_nextSceneName", "main_menu");
        // Each logo sprite is half the screen size: 512 by 384 for logo and 640 by 360 for
        // logo_wide. Each config's enter, stay and leave times add up to 2 seconds.
        Set(manager, "m_configs", new object[]
        {
            Elem(manager, "m_configs", "logoSprite", new Sprite("studio_logo", width / 2, height / 2),
                "enterTime", 0.5f, "stayTime", 1f, "leaveTime", 0.5f),
            Elem(manager, "m_configs", "logoSprite", new Sprite("game_logo", width / 2, height / 2),
                "enterTime", 0.5f, "stayTime", 1f, "leaveTime", 0.5f),
        });
    }

    static void Loading()
    {
        GameObject root = Go("UI Root");
        Label(root, "Info", "Loading...");
        UISlider bar = Slider(root, "ProgressBar");
        // The bar starts empty before it is handed to SceneLoader as m_loadingProgress.
        bar.value = 0f;
        Add<SceneLoader>(Go("SceneLoader"), "m_loadingProgress", bar, "m_progressSpeed", 1f, "m_loadingThreshold", 0.9f);
    }

    // ------------------------------------------------------------------ main menu

    static void MainMenu()
    {
        GameObject root = Go("UI Root");
        UISprite background = Sprite(root, "Background", "menu_background", 1280, 720);
        UISprite title = Sprite(root, "Title", "game_title", 600, 200);
        GameObject menu = Go("Menu", root);
        UIButton newGame = Button(menu, "NewGame", "New game");
        UIButton continueGame = Button(menu, "Continue", "Continue");
        UIButton tutorial = Button(menu, "Tutorial", "Tutorial");
        UIButton leaderboard = Button(menu, "Leaderboard", "Leaderboard");
        UIButton setting = Button(menu, "Setting", "Settings");
        UIButton records = Button(menu, "Records", "Records");
        // Music and Sound are icon-only buttons: their text is null and their sprite names are
        // those of the on state.
        UIButton music = Button(menu, "Music", null, "music_on_btn");
        UIButton sound = Button(menu, "Sound", null, "sound_on_btn");

        // The three panels are built before MainMenuUI so they can be passed to it as fields, and
        // each one starts inactive.
        GameTutorialUI tutorialUI = TutorialUI(root);

        GameObject recordGo = Go("RecordUI", root, false);
        // The four buttons are made as children of recordGo while the argument list is evaluated,
        // so they are in place before Add runs.
        GameRecordUI recordUI = Add<GameRecordUI>(recordGo,
            "m_cancelButton", Button(recordGo, "Cancel", "Back"),
            "m_scoreOneButton", Button(recordGo, "First", "Best record"),
            "m_scoreTwoButton", Button(recordGo, "Second", "Second record"),
            "m_scoreThreeButton", Button(recordGo, "Third", "Third record"));

        GameSettingUI settingUI = SettingUI(root);

        // The menu's music and click sound. The helper sets the music's volume, and plays a preview
        // at the new sound volume, as the settings change.
        AudioSource backgroundMusic = Sounds(new[] { "click" });
        GameObject helper = Go("SoundSettingHelper");
        // The preview plays a 2-second clip on an AudioSource of its own, separate from the
        // music's source.
        AudioSource preview = helper.AddComponent<AudioSource>();
        preview.clip = new AudioClip("sound_preview", 2f);
        Add<SoundSettingHelper>(helper, "m_music", backgroundMusic, "m_sound", preview);

        // MainMenuUI receives every widget and panel made above, plus two scene names: loading and
        // rendering_scene.
        MainMenuUI mainMenu = Add<MainMenuUI>(Go("MainMenu"),
            "m_loadingSceneName", "loading",
            "m_gameSceneName", "rendering_scene",
            "m_gameTitle", title,
            "m_newGameButton", newGame,
            "m_continueGameButton", continueGame,
            "m_gameTutorialButton", tutorial,
            "m_gameLeaderboardButton", leaderboard,
            "m_gameSettingButton", setting,
            "m_gameRecordButton", records,
            "m_musicToggleButton", music,
            "m_soundToggleButton", sound,
            "m_gameTutorialUI", tutorialUI,
            "m_gameSettingUI", settingUI,
            "m_gameRecordUI", recordUI,
            "m_background", background.gameObject);

        // Wired in the inspector: an onClick entry naming a method of MainMenuUI.
        leaderboard.onClick.Add(new EventDelegate(mainMenu, "OnGameLeaderboard"));
        // The delegate names the method as a string, so the name must match a method of
        // MainMenuUI. Only these two buttons get onClick entries here.
        setting.onClick.Add(new EventDelegate(mainMenu, "OnGameSetting"));
    }

    /// <summary>Three topics of two pages each; the panel starts hidden.</summary>
    public static GameTutorialUI TutorialUI(GameObject root)
    {
        GameObject go = Go("TutorialUI", root, false);
        // One atlas serves every page of all three topics.
        UIAtlas atlas = Engine.MakeAsset(Go("TutorialAtlas")).AddComponent<UIAtlas>();
        UIButton building = Button(go, "BuildingTab", "Building");
        UIButton card = Button(go, "CardTab", "Cards");
        UIButton carbon = Button(go, "CarbonTab", "Carbon");
        // The three tabs sit in a row, 200 apart, at height 250.
        building.transform.localPosition = new Vector3(-200f, 250f, 0f);
        card.transform.localPosition = new Vector3(0f, 250f, 0f);
        carbon.transform.localPosition = new Vector3(200f, 250f, 0f);
        // The tab buttons go into the fields whose names end in Label.
        GameTutorialUI tutorial = Add<GameTutorialUI>(go,
            "m_buildingTutorialLabel", building,
            "m_cardTutorialLabel", card,
            "m_carbonTutorialLabel", carbon,
            "m_tutorialTypeIndicator", Sprite(go, "TabIndicator", "tab_indicator"),
            "m_preTutorialButton", Button(go, "Previous", "Previous"),
            "m_postTutorialButton", Button(go, "Next", "Next"),
            "m_extraPostTutorialButton", Button(go, "Page", null, "tutorial_page"),
            "m_cancelButton", Button(go, "Close", "Close"),
            "m_tutorialSprite", Sprite(go, "Picture", "", 800, 480),
            "m_tutorialInfo", Label(go, "Text", ""));
        // Each topic's array holds two pages. They are built with Elem from the same field, so the
        // elements have that field's element type.
        Set(tutorial, "m_buildingTutorialConfigs", new object[]
        {
            Elem(tutorial, "m_buildingTutorialConfigs", "tutorialAtlas", atlas, "tutorialSprite", "tutorial_building_1",
                "tutorialText", "Tap a tile to see what can be done with it."),
            Elem(tutorial, "m_buildingTutorialConfigs", "tutorialAtlas", atlas, "tutorialSprite", "tutorial_building_2",
                "tutorialText", "Build power plants to give the city power; each costs money and pollutes."),
        });
        Set(tutorial, "m_cardTutorialConfigs", new object[]
        {
            Elem(tutorial, "m_cardTutorialConfigs", "tutorialAtlas", atlas, "tutorialSprite", "tutorial_card_1",
                "tutorialText", "Cards are unlocked by what happens in your city."),
            Elem(tutorial, "m_cardTutorialConfigs", "tutorialAtlas", atlas, "tutorialSprite", "tutorial_card_2",
                "tutorialText", "Each card cuts the power cost, the carbon cost or the pollution."),
        });
        Set(tutorial, "m_carbonTutorialConfigs", new object[]
        {
            Elem(tutorial, "m_carbonTutorialConfigs", "tutorialAtlas", atlas, "tutorialSprite", "tutorial_carbon_1",
                "tutorialText", "Power use spends your carbon allowance."),
            Elem(tutorial, "m_carbonTutorialConfigs", "tutorialAtlas", atlas, "tutorialSprite", "tutorial_carbon_2",
                "tutorialText", "Buy or sell allowance on the carbon market before each settlement."),
        });
        return tutorial;
    }

    /// <summary>The volume sliders and the close button; the panel starts hidden.</summary>
    public static GameSettingUI SettingUI(GameObject root)
    {
        // The panel starts inactive, like the tutorial and record panels.
        GameObject go = Go("SettingUI", root, false);
        Label(go, "Title", "Settings");
        return Add<GameSettingUI>(go,
            "m_closeButton", Button(go, "Close", "Close"),
            "m_musicVolumeSlider", Slider(go, "MusicVolume"),
            "m_soundVolumeSlider", Slider(go, "SoundVolume"));
    }

    /// <summary>A confirm panel: indicator, info text, and the confirm, money-confirm (with its price
    /// label) and cancel buttons.</summary>
    public static OperationObjectBaseConfirmUI ConfirmUI(GameObject parent, string name, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        // This button is made before Add because the Money label is parented under it, and the
        // m_money argument comes before m_confirmMoney in the list.
        UIButton confirmMoney = Button(go, "ConfirmMoney", "Pay");
        // m_mode takes the enum value as it is, because Set's conversion returns a value that is
        // already of the field's type unchanged.
        return Add<OperationObjectBaseConfirmUI>(go,
            "m_indicator", Sprite(go, "Indicator", "info_man"),
            "m_info", Label(go, "Info", ""),
            "m_money", Label(confirmMoney.gameObject, "Money", ""),
            "m_confirm", Button(go, "Confirm", "OK"),
            "m_confirmMoney", confirmMoney,
            "m_cancel", Button(go, "Cancel", "Cancel"),
            "m_mode", OperationObjectBaseConfirmUI.ConfirmMode.Confirm);
    }
}
