using UnityEngine;
using static Inspector;

static partial class Scenes
{
    /// <summary>Turns in a carbon settlement period; the market chart holds one price a turn of it.</summary>
    const int SettlementPeriod = 4;

    /// <summary>Every sound the game scene plays by name: the turn, the game's end, the clicks and the
    /// tile sounds of OperationObjectSoundConfig.</summary>
    static readonly string[] GameSoundNames =
    {
        "new_turn", "win", "lose",
        "click",
        "tile_select", "tile_plain", "tile_hill", "tile_sea", "tile_forest", "tile_building",
    };

    /// <summary>Carbon, cards, events, score, capture, sharing and sound.</summary>
    static void GameManagers(GameObject ui, GameMessageUI message)
    {
        // The allowance is settled every SettlementPeriod turns. A city uses about one allowance
        // a turn for each 1000 people, so a level's allowance is about what it uses in a period.
        // The scene uses the Normal market; --set CarbonManager.m_marketType=Simple starts the
        // Simple one, whose values sit beside it.
        GameObject carbon = Go("CarbonManager");
        Add<CarbonMarketNormal>(carbon,
            "m_startPrice", 10f,
            "m_minPrice", 5f,
            "m_maxPrice", 20f,
            "m_carbonPriceFactor", 10f,
            "m_carbonStockpile", 100f,
            "m_carbonBaseStockpile", 100f,
            "m_carbonStockpileDivFactor", 100f,
            "m_carbonStockpileAccelFactor", 0.1f,
            "m_carbonStockpileRandFactor", 20f,
            "m_sellFactor", 0.67f);
        Add<CarbonMarketSimple>(carbon,
            "m_startPrice", 10f,
            "m_minPrice", 5f,
            "m_maxPrice", 20f,
            "m_sellFactor", 0.67f);
        CarbonManager carbonManager = Add<CarbonManager>(carbon,
            "m_marketType", "Normal",
            "m_managerTurnCount", SettlementPeriod,
            "m_powerToCarbonFactor", 1f,
            "m_messageUI", message,
            "m_carbonMarketUI", MarketUI(ui),
            "m_carbonBuyInfo", "Carbon settlement: you were over your allowance and paid ",
            "m_carbonSellInfo", "Carbon settlement: your spare allowance sold for ");
        Set(carbonManager, "m_carbonCounts", new object[]
        {
            Elem(carbonManager, "m_carbonCounts", "cityLevel", 1, "carbonCount", 24),
            Elem(carbonManager, "m_carbonCounts", "cityLevel", 2, "carbonCount", 45),
            Elem(carbonManager, "m_carbonCounts", "cityLevel", 3, "carbonCount", 90),
            Elem(carbonManager, "m_carbonCounts", "cityLevel", 4, "carbonCount", 160),
        });

        // Both load their tables from Config/card_data and Config/card_config.
        Add<CardDataManager>(Go("CardDataManager"));
        Add<CardManager>(Go("CardManager"), "m_cardUI", CardUI(ui));

        Add<EventManager>(Go("EventManager"), "m_eventUI", EventUI(ui));

        GameScore score = Add<GameScore>(Go("GameScore"));
        Set(score, "m_overallGradeInfos", GradeInfos(score, "m_overallGradeInfos",
            "An outstanding term: the city is a model for the world.",
            "A good term: the city is in good shape.",
            "An average term: the city gets by, but could do better.",
            "A poor term: the city is struggling."));
        Set(score, "m_populationGradeInfos", GradeInfos(score, "m_populationGradeInfos",
            "The city grew into a great metropolis.",
            "The city grew well.",
            "The city grew a little.",
            "The city hardly grew."));
        Set(score, "m_powerGradeInfos", GradeInfos(score, "m_powerGradeInfos",
            "The city always made all the power it needed.",
            "The city was short of power only now and then.",
            "The city was often short of power.",
            "The city was nearly always short of power."));
        Set(score, "m_pollutionGradeInfos", GradeInfos(score, "m_pollutionGradeInfos",
            "The air stayed clean.",
            "The air was mostly clean.",
            "The air was often dirty.",
            "The city choked on its pollution."));
        Set(score, "m_happinessGradeInfos", GradeInfos(score, "m_happinessGradeInfos",
            "The people loved living here.",
            "The people were mostly happy.",
            "The people were often unhappy.",
            "The people were miserable."));
        Set(score, "m_emissionGradeInfos", GradeInfos(score, "m_emissionGradeInfos",
            "Every carbon settlement ended within the allowance.",
            "Most carbon settlements ended within the allowance.",
            "Many carbon settlements ended over the allowance.",
            "The city was nearly always over its carbon allowance."));

        // The capture camera follows the main camera (made with the map); it sees a view 1.5 times
        // taller, raised by 2, and is active only while a capture is taken.
        Camera mainCamera = Camera.main;
        GameObject captureGo = Go("SceneCaptureCamera", mainCamera != null ? mainCamera.gameObject : null, false);
        Camera captureCamera = Add<Camera>(captureGo, "targetTexture", new RenderTexture(640, 540, 24));
        Add<SceneCaptureManager>(Go("SceneCaptureManager"),
            "m_sceneCaptureCamera", captureCamera,
            "m_cameraScale", 1.5f,
            "m_cameraOffset", 2f);

        // The ShareSDK stand-in needs no keys, so the key fields keep their placeholders.
        Add<SinaWeiboShare>(Go("SinaWeiboShare"),
            "m_contentInfoPrefix", "My city scored ",
            "m_contentInfoPostfix", " out of 100 in the City Energy Game!",
            "m_titleInfo", "City Energy Game",
            "m_descInfo", "Power, money and carbon: how well can you run a city?",
            "m_siteInfo", "City Energy Game");

        Sounds(GameSoundNames);
        GameEvents();
        CardEvents();
    }

    /// <summary>The scene's SoundManager: a minute of looping music that fades in and out over 2
    /// seconds, a clip of a second for each named sound, and four sources to play them on. Returns the
    /// music's source.</summary>
    static AudioSource Sounds(string[] names)
    {
        GameObject sound = Go("SoundManager");
        AudioSource music = Go("Music", sound).AddComponent<AudioSource>();
        music.clip = new AudioClip("music", 60f);
        music.loop = true;
        AudioSource[] effects = new AudioSource[4];
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i] = Go("Effect" + (i + 1), sound).AddComponent<AudioSource>();
        }
        object[] clips = new object[names.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = new AudioClip(names[i], 1f);
        }
        Add<SoundManager>(sound,
            "m_backgroundMusic", music,
            "m_fadeInTime", 2f,
            "m_fadeOutTime", 2f,
            "m_soundsData", clips,
            "m_soundsSource", effects);
        return music;
    }

    // ------------------------------------------------------------------ carbon market

    /// <summary>The price chart of the settlement period with the last price labelled, the months
    /// and allowance left, Buy and Sell, and the quantity picker; the panel starts hidden.</summary>
    static GameCarbonMarketUI MarketUI(GameObject ui)
    {
        GameObject go = Go("MarketUI", ui, false);
        Label(go, "Title", "Carbon market");
        UISprite chart = Sprite(go, "Chart", "market_background", 600, 300);

        GameObject line = Go("PriceLine", go);
        UILabel price = Label(line, "Price", "");
        GameObject node = Engine.MakeAsset(Sprite(null, "PriceNode", "line_node", 16, 16).gameObject);
        GameObject segment = Engine.MakeAsset(Sprite(null, "PriceSegment", "line_segment", 4, 1).gameObject);
        NGUILineRenderer lineRenderer = Add<NGUILineRenderer>(line,
            "m_segmentPrefab", segment,
            "m_nodePrefab", node,
            "m_lineIndicator", price,
            "m_segmentDepth", 1,
            "m_nodeDepth", 2,
            "m_showNode", true);

        Place(Label(go, "MonthsLeftTitle", "Months to settlement"), -200f, -190f);
        UILabel monthsLeft = Label(go, "MonthsLeft", "");
        Place(monthsLeft, -50f, -190f);
        Place(Label(go, "AllowanceTitle", "Carbon allowance"), 100f, -190f);
        UILabel allowance = Label(go, "Allowance", "");
        Place(allowance, 250f, -190f);
        UIButton buy = Button(go, "BuyCarbon", "Buy");
        Place(buy, -100f, -260f);
        UIButton sell = Button(go, "SellCarbon", "Sell");
        Place(sell, 100f, -260f);

        // The prices are shown as they are charged (a display factor of 1); 10 pixels a unit of
        // price from 120 below the chart's middle keeps the 5..20 range on the chart.
        return Add<GameCarbonMarketUI>(go,
            "m_lineRenderer", lineRenderer,
            "m_linePointCount", SettlementPeriod,
            "m_buyButton", buy,
            "m_sellButton", sell,
            "m_monthLeftLabel", monthsLeft,
            "m_carbonLeftLabel", allowance,
            "m_operationUI", OperationUI(go),
            "m_marketBackground", chart,
            "m_linePointOffset", 32f,
            "m_lineBeginHeight", -120f,
            "m_pixelPerPrice", 10f,
            "m_priceDisplayFactor", 1f);
    }

    /// <summary>The quantity picker: a stepped slider, the carbon and money labels, and Buy, Sell and
    /// Cancel; it starts hidden and the market shows it.</summary>
    static GameCarbonOperationUI OperationUI(GameObject market)
    {
        GameObject go = Go("OperationUI", market, false);
        Sprite(go, "Background", "dialog_background", 500, 300);
        return Add<GameCarbonOperationUI>(go,
            "m_slider", Slider(go, "CarbonAmount"),
            "m_buyButton", Button(go, "ConfirmBuy", "Buy"),
            "m_sellButton", Button(go, "ConfirmSell", "Sell"),
            "m_cancelButton", Button(go, "CancelTrade", "Cancel"),
            "m_carbonLabel", Label(go, "Carbon", ""),
            "m_moneyLabel", Label(go, "Money", ""),
            "m_unavaliableLabel", Label(go, "Unavailable", ""),
            "m_carbonInfo", "Carbon allowance: ",
            "m_moneyInfo", "Money: ",
            "m_buyUnavaliableInfo", "You can't afford any carbon allowance.",
            "m_sellUnavaliableInfo", "You have no carbon allowance to sell.");
    }

    // ------------------------------------------------------------------ cards

    /// <summary>A tab and a page of cards for each card group, and the totals of the unlocked cards'
    /// savings; the panel starts hidden.</summary>
    static GameCardUI CardUI(GameObject ui)
    {
        GameObject go = Go("CardUI", ui, false);
        Label(go, "Title", "Cards");
        GameCardUI cardUI = go.AddComponent<GameCardUI>();

        // The six groups are CardType 0..5; the tabs are in that order.
        object[] grids = new object[6];
        object[] tabs = new object[6];
        for (int i = 0; i < 6; i++)
        {
            CardType type = (CardType)i;
            GameObject page = Go(type + "CardPage", go);
            GameObject grid = CentredGrid(page, type + "Card", 240f, 1000, 300);
            GameTypeSelectUI tab = TypeSelectUI(go, type + "Cards", type.ToString(), 1, page, i == 0);
            Place(tab, -375f + i * 150f, 250f);
            tabs[i] = tab;
            grids[i] = Elem(cardUI, "m_cardTypeGrids", "type", type, "typeUI", tab, "grid", grid);
        }

        Place(Label(go, "PowerSavedTitle", "Power cost cut"), -400f, -250f);
        UILabel powerSaved = Label(go, "PowerSaved", "");
        Place(powerSaved, -250f, -250f);
        Place(Label(go, "CarbonSavedTitle", "Carbon cost cut"), -100f, -250f);
        UILabel carbonSaved = Label(go, "CarbonSaved", "");
        Place(carbonSaved, 50f, -250f);
        Place(Label(go, "PollutionCutTitle", "Pollution cut a month"), 200f, -250f);
        UILabel pollutionCut = Label(go, "PollutionCut", "");
        Place(pollutionCut, 350f, -250f);

        SetAll(cardUI,
            "m_cardTypeGrids", grids,
            "m_cardPrefab", CardPrefab(),
            "m_typeSelectors", tabs,
            "m_powerSaveLabel", powerSaved,
            "m_carbonSaveLabel", carbonSaved,
            "m_pollutionReduceLabel", pollutionCut);
        return cardUI;
    }

    /// <summary>A card: its picture, name, up to three influence rows, the flip button, and the "new"
    /// badge; the back and the description show while it is flipped.</summary>
    static GameObject CardPrefab()
    {
        GameObject go = Go("Card");
        UISprite picture = Sprite(go, "Picture", "unknown", 200, 280);
        UISprite back = Sprite(go, "Back", "card_back", 200, 280);
        back.gameObject.SetActive(false);
        UILabel name = Label(go, "Name", "");
        Place(name, 0f, 120f);
        UILabel desc = Label(go, "Description", "");
        desc.gameObject.SetActive(false);
        UIButton flip = Button(go, "Flip", null, "card_flip");
        Place(flip, 0f, -160f);
        UISprite badge = Sprite(go, "New", "new_card", 40, 40);
        Place(badge, 80f, 120f);
        badge.gameObject.SetActive(false);

        Card card = go.AddComponent<Card>();
        object[] rows = new object[3];
        for (int i = 0; i < rows.Length; i++)
        {
            GameObject row = Go("Influence" + (i + 1), go);
            Place(row.transform, 0f, -60f - i * 30f);
            UILabel title = Label(row, "Title", "");
            Place(title, -50f, 0f);
            UILabel value = Label(row, "Value", "");
            Place(value, 60f, 0f);
            rows[i] = Elem(card, "m_influenceLabels", "titleLabel", title, "valueLabel", value);
        }
        SetAll(card,
            "m_cardSprite", picture,
            "m_nameLabel", name,
            "m_backgroundSprite", back,
            "m_descLabel", desc,
            "m_influenceLabels", rows,
            "m_pollutionInfo", "Pollution",
            "m_powerInfo", "Power",
            "m_carbonInfo", "Carbon",
            "m_flipButton", flip,
            "m_newIndicator", badge);
        return Engine.MakeAsset(go);
    }

    // ------------------------------------------------------------------ events

    /// <summary>A tab and a page for each event type: the All page holds the city's statistics (the
    /// grid that the panel never clears), the others this month's events of their type with
    /// previous/next arrows. The panel starts hidden.</summary>
    static GameEventUI EventUI(GameObject ui)
    {
        GameObject go = Go("EventUI", ui, false);
        Label(go, "Title", "This month");
        GameEventUI eventUI = go.AddComponent<GameEventUI>();
        GameObject entry = Go("EventEntry");
        Add<UILabel>(entry).width = 760;

        // The four types in EventType order.
        object[] grids = new object[4];
        object[] tabs = new object[4];
        GameObject stats = null;
        for (int i = 0; i < 4; i++)
        {
            EventType type = (EventType)i;
            GameObject page = Go(type + "EventPage", go);
            Place(page.transform, 0f, 150f);
            GameObject grid = CentredGrid(page, type + "Event", type == EventType.All ? 160f : 800f, 1100, 400);
            GameEventIndicatorUI arrows = null;
            if (type == EventType.All)
            {
                stats = grid;
            }
            else
            {
                GameObject arrowsGo = Go(type + "Arrows", page);
                UISprite previous = Sprite(arrowsGo, "PreviousEvent", "arrow_left", 40, 40);
                Place(previous, -440f, 0f);
                previous.gameObject.SetActive(false);
                UISprite next = Sprite(arrowsGo, "NextEvent", "arrow_right", 40, 40);
                Place(next, 440f, 0f);
                next.gameObject.SetActive(false);
                arrows = Add<GameEventIndicatorUI>(arrowsGo,
                    "m_grid", grid.GetComponent<UIGrid>(),
                    "m_preEventSprite", previous,
                    "m_postEventSprite", next);
            }
            GameTypeSelectUI tab = TypeSelectUI(go, type + "Events", type == EventType.All ? "City" : type.ToString(), 2, page, i == 0);
            Place(tab, -225f + i * 150f, 270f);
            tabs[i] = tab;
            grids[i] = Elem(eventUI, "m_eventTypeGrids", "type", type, "typeUI", tab, "indicatorUI", arrows, "grid", grid);
        }

        // The statistics, in the order the grid lays them out.
        CircularDiagramUI population = Diagram(stats, "Population", "Growth to the next level",
            "Tourism", "GrowthRate", "People");
        CircularDiagramUI pollution = Diagram(stats, "CleanAir", "Clean air",
            "PollutionAdded", "PollutionRemoved");
        CircularDiagramUI happiness = Diagram(stats, "Happiness", "Happiness",
            "PowerUnhappiness", "PollutionUnhappiness");
        HistogramUI money = Histogram(stats, "Money", "Money this month", "Earned", "Spent");
        HistogramUI power = Histogram(stats, "PowerBalance", "Power this month", "Produced", "Used");
        CircularDiagramUI income = Diagram(stats, "Income", "Income",
            "FromTourism", "FromTaxes", "FromPowerSales", "FromGovernment");
        CircularDiagramUI spending = Diagram(stats, "Spending", "Spending",
            "OnPower", "OnFuel", "OnCarbon", "OnOther");
        // The pie charts fill their slices one over the other: each extra fill ends where the next
        // slice does.
        Set(income, "m_extraForeground1", Sprite(income.gameObject, "Fill2", "pie_fill_2", 120, 120));
        Set(income, "m_extraForeground2", Sprite(income.gameObject, "Fill3", "pie_fill_3", 120, 120));
        Set(spending, "m_extraForeground1", Sprite(spending.gameObject, "Fill2", "pie_fill_2", 120, 120));
        Set(spending, "m_extraForeground2", Sprite(spending.gameObject, "Fill3", "pie_fill_3", 120, 120));

        SetAll(eventUI,
            "m_eventTypeGrids", grids,
            "m_eventPrefab", Engine.MakeAsset(entry),
            "m_typeSelectors", tabs,
            "m_populationUI", population,
            "m_pollutionUI", pollution,
            "m_happinessUI", happiness,
            "m_moneyUI", money,
            "m_powerUI", power,
            "m_moneyEarnUI", income,
            "m_moneyCostUI", spending);
        return eventUI;
    }

    /// <summary>A round diagram: its title, fill, value, and the named extra labels in order.</summary>
    static CircularDiagramUI Diagram(GameObject parent, string name, string title, params string[] extras)
    {
        GameObject go = Go(name, parent);
        UILabel titleLabel = Label(go, "Title", title);
        Place(titleLabel, 0f, 90f);
        CircularDiagramUI diagram = Add<CircularDiagramUI>(go,
            "m_diagramTitle", titleLabel,
            "m_foreground", Sprite(go, "Fill", "pie_fill_1", 120, 120),
            "m_spriteValue", Label(go, "Value", ""));
        for (int i = 0; i < extras.Length; i++)
        {
            UILabel extra = Label(go, extras[i], "");
            Place(extra, 0f, -80f - i * 25f);
            Set(diagram, "m_extraInfo" + (i + 1), extra);
        }
        return diagram;
    }

    /// <summary>Two bars side by side, each with its value label above it.</summary>
    static HistogramUI Histogram(GameObject parent, string name, string title, string left, string right)
    {
        GameObject go = Go(name, parent);
        Place(Label(go, "Title", title), 0f, 90f);
        UISprite leftBar = Sprite(go, left + "Bar", "bar_fill", 30, 120);
        Place(leftBar, -30f, 0f);
        UISprite rightBar = Sprite(go, right + "Bar", "bar_fill", 30, 120);
        Place(rightBar, 30f, 0f);
        // A full bar lifts its label by the bar's height.
        return Add<HistogramUI>(go,
            "m_leftLine", leftBar,
            "m_leftLineValue", Label(go, left, ""),
            "m_rightLine", rightBar,
            "m_rightLineValue", Label(go, right, ""),
            "m_baseLeftLineValuePosition", new Vector3(-30f, -60f, 0f),
            "m_baseRightLineValuePosition", new Vector3(30f, -60f, 0f),
            "m_valuePositionAdjustFactor", 120f,
            "m_valuePositionAdjustOffset", new Vector3(0f, 12f, 0f));
    }

    // ------------------------------------------------------------------ shared by the card and event panels

    /// <summary>A tab: a radio toggle of its group with its background, figure, title and badge. While
    /// the toggle is on it shows the tab's page, as NGUI's UIToggledObjects does in the prefab.</summary>
    static GameTypeSelectUI TypeSelectUI(GameObject parent, string name, string title, int group, GameObject page, bool selected)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<BoxCollider>().size = new Vector3(140f, 80f, 0f);
        UIToggle toggle = Add<UIToggle>(go, "group", group, "m_value", selected);
        toggle.onChange.Add(new EventDelegate(() => page.SetActive(toggle.value)));
        page.SetActive(selected);
        Label(go, "Title", title);
        UILabel badge = Label(go, "Badge", "");
        Place(badge, 60f, 30f);
        badge.gameObject.SetActive(false);
        return Add<GameTypeSelectUI>(go,
            "m_toggle", toggle,
            "m_background", Sprite(go, "Background", "tab_background", 140, 80),
            "m_manSprite", Sprite(go, "Figure", "tab_" + title.ToLower(), 60, 60),
            "m_indicator", badge);
    }

    /// <summary>A scroll view (name + "View") with a grid (name + "Grid") that centres its nearest
    /// child; the view's collider takes the drags.</summary>
    static GameObject CentredGrid(GameObject parent, string name, float cellWidth, int width, int height)
    {
        GameObject view = Go(name + "View", parent);
        view.AddComponent<UIPanel>();
        view.AddComponent<BoxCollider>().size = new Vector3(width, height, 0f);
        view.AddComponent<UIScrollView>();
        GameObject grid = Go(name + "Grid", view);
        grid.AddComponent<UIGrid>().cellWidth = cellWidth;
        grid.AddComponent<UICenterOnChild>();
        return grid;
    }

    // ------------------------------------------------------------------ score

    /// <summary>A text for every grade A+ to D-: the A grades share the first, the B grades the
    /// second, and so on.</summary>
    static object[] GradeInfos(GameScore score, string field, string a, string b, string c, string d)
    {
        string[] texts = { a, b, c, d };
        object[] infos = new object[Grades.Length];
        for (int i = 0; i < Grades.Length; i++)
        {
            infos[i] = Elem(score, field, "grade", Grades[i], "info", texts[Grades[i][0] - 'A']);
        }
        return infos;
    }
}
