using Holoville.HOTween.Path;
using UnityEngine;
using static Inspector;

static partial class Scenes
{
    const string MapPath = "Maps/isometric_grass_and_water.tmx";

    /// <summary>The developer scenes, each named after the script it tries out: the script and what
    /// it uses.</summary>
    static void DevScenes()
    {
        Engine.RegisterScene("CameraAspectTest", CameraAspectTest);
        Engine.RegisterScene("CardEffectTest", () => Add<CardEffectTest>(Go("CardEffectTest"),
            "m_card", Sprite(Go("UI Root"), "Card", "card_back", 200, 280).gameObject));
        Engine.RegisterScene("CustomLineRendererTest", () => Add<CustomLineRendererTest>(Add<CustomLineRenderer>(Go("Line")).gameObject));
        Engine.RegisterScene("Demo", () => Add<Demo>(Go("Demo")));
        Engine.RegisterScene("GameCarbonMarketUITest", CarbonMarketUITest);
        Engine.RegisterScene("GamePauseTest", () => Add<GamePauseTest>(Go("GamePauseTest")));
        Engine.RegisterScene("GameSoundTest", () => Add<GameSoundTest>(Go("GameSoundTest"), "m_clip", new AudioClip("test_sound", 1f)));
        Engine.RegisterScene("HOPathTest", () => Add<HOPathTest>(Go("HOPathTest"),
            "m_relativeTransform", At(Go("PathStart"), 2f, 1f).transform,
            "m_adjustPath", Add<HOPath>(Go("Path"), "m_points", new[] { Vector3.zero, new Vector3(1f, 1f, 0f), new Vector3(2f, 0f, 0f) })));
        Engine.RegisterScene("IsometricLoader", () => Add<IsometricLoader>(IsometricMap(), "m_mapPath", MapPath));
        Engine.RegisterScene("IsometricRendererTest", () => Add<IsometricRendererTest>(IsometricMap()));
        Engine.RegisterScene("LineRenderTest", LineRenderTest);
        Engine.RegisterScene("NGUITest", () => Add<NGUITest>(Go("NGUITest"),
            "m_testLabel", Label(Go("UI Root"), "TestLabel", ""), "m_testInfo", "First line\\nSecond line"));
        Engine.RegisterScene("OperationObjectTest", OperationObjectTest);
        Engine.RegisterScene("SimpleTiledMapImporterTest", () => Add<SimpleTiledMapImporterTest>(Go("SimpleTiledMapImporterTest")));
        Engine.RegisterScene("TestColorTween", () => Add<TestColorTween>(Go("TestColorTween"), "tent", WorldSprite("Tent", 0f, 0f)));
        Engine.RegisterScene("TestPath", () => Add<TestPath>(Go("TestPath"),
            "people", Path("People", new Vector3(-4f, -2f, 0f), new Vector3(0f, -1f, 0f), new Vector3(4f, -2f, 0f)).transform,
            "fly", Path("Fly", new Vector3(-4f, 2f, 0f), new Vector3(0f, 4f, 0f), new Vector3(4f, 2f, 0f)).transform));
        Engine.RegisterScene("TestSequence", () =>
        {
            SpriteRenderer cedan = WorldSprite("Cedan", 0f, 0f);
            Add<TestSequence>(Go("TestSequence"), "cedan", cedan.transform, "cedanSprite", cedan);
        });
        Engine.RegisterScene("TextAssetTest", () => Add<TextAssetTest>(Go("TextAssetTest"),
            "m_textAsset", Resources.Load<TextAsset>("Config/game_config")));
        Engine.RegisterScene("Time_Scoller", TimeScroller);
    }

    /// <summary>The main camera, held to a portrait aspect.</summary>
    static void CameraAspectTest()
    {
        GameObject camera = Go("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraAspectTest>();
    }

    static GameObject At(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>A sprite named after its object, in the world.</summary>
    static SpriteRenderer WorldSprite(string name, float x, float y)
    {
        SpriteRenderer renderer = At(Go(name), x, y).AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(name.ToLower(), 100, 100);
        return renderer;
    }

    /// <summary>A sprite with a path through the points, standing at the first.</summary>
    static HOPath Path(string name, params Vector3[] points)
    {
        return Add<HOPath>(WorldSprite(name, points[0].x, points[0].y).gameObject, "m_points", points);
    }

    /// <summary>The tiles of the isometric map, grass and water, and the renderer that lays them out
    /// with the map's middle at the origin.</summary>
    static GameObject IsometricMap()
    {
        GameObject map = Go("IsometricMap");
        GameObject tile = Go("Tile");
        tile.AddComponent<SpriteRenderer>();
        Add<IsometricTiles>(map,
            "m_tilePrefab", Engine.MakeAsset(tile),
            "m_tiles", new object[] { new Sprite("grass", 64, 32), new Sprite("water", 64, 32) });
        Add<IsometricRenderer>(map, "m_renderMode", "Center", "m_sortingLayerName", "Default");
        return map;
    }

    /// <summary>The game's carbon market panel, shown, with the click sound of its buttons.</summary>
    static void CarbonMarketUITest()
    {
        GameCarbonMarketUI market = MarketUI(Go("UI Root"));
        market.gameObject.SetActive(true);
        Add<PersistentGameData>(Go("PersistentGameData"));
        Sounds(new[] { "click" });
        Add<GameCarbonMarketUITest>(Go("GameCarbonMarketUITest"), "m_marketUI", market);
    }

    /// <summary>A line of eight points across the screen.</summary>
    static void LineRenderTest()
    {
        GameObject line = Go("Line", Go("UI Root"));
        NGUILineRenderer renderer = Add<NGUILineRenderer>(line,
            "m_segmentPrefab", Engine.MakeAsset(Sprite(null, "Segment", "line_segment", 4, 1).gameObject),
            "m_nodePrefab", Engine.MakeAsset(Sprite(null, "Node", "line_node", 16, 16).gameObject));
        Add<LineRenderTest>(Go("LineRenderTest"), "m_lineRenderer", renderer, "m_lineSegmentCount", 8);
    }

    /// <summary>The game scene, with the settings and records the boot scene would have made, on a map
    /// of one plain tile whose prefab carries the test.</summary>
    static void OperationObjectTest()
    {
        Add<PersistentGameData>(Go("PersistentGameData"));
        Add<GameRecordManager>(Go("GameRecordManager"));
        GameScene();
        GameObject tile = (GameObject)Get(GameObject.Find("OperationObjectTypeData").GetComponent<OperationObjectTypeData>(), "m_typePrefab");
        Add<OperationObjectTest>(tile, "m_testObject", tile.GetComponent<OperationObject>());
        Set(GameObject.Find("OperationObjectConfig").GetComponent<OperationObjectConfig>(), "m_configs", new object[] { "operation_object_test" });
    }

    /// <summary>Month and year, each a label over the next one: the labels roll up by 20.</summary>
    static void TimeScroller()
    {
        GameObject date = Go("Date", Go("UI Root"));
        Add<Time_Scoller>(Go("Time_Scoller"),
            "current_year_lbl", At(Label(date, "Year", "").gameObject, -40f, 0f),
            "next_year_lbl", At(Label(date, "YearNext", "").gameObject, -40f, -20f),
            "current_month_lbl", At(Label(date, "Month", "").gameObject, 40f, 0f),
            "next_month_lbl", At(Label(date, "MonthNext", "").gameObject, 40f, -20f));
    }
}
