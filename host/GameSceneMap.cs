using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Inspector;
using BuildType = OperationObjectBuildType;

static partial class Scenes
{
    /// <summary>The map's sorting layers, bottom first: one a scene, then the tiles' ring buttons
    /// ("&lt;scene&gt;UI"), above every scene.</summary>
    static readonly string[] MapSortingLayers =
    {
        "Main", "Scene1", "Scene2", "Scene3", "Scene4", "Scene5",
        "Scene1UI", "Scene2UI", "Scene3UI", "Scene4UI", "Scene5UI",
    };

    /// <summary>Played on every ring button of a tile (the SoundManager's clips are in GameSoundNames).</summary>
    const string TileButtonSound = "tile_select";

    /// <summary>Played when a tile is selected, by its ground when nothing stands on it.</summary>
    static readonly Dictionary<OperationObjectBaseType, string> TileBaseSounds = new Dictionary<OperationObjectBaseType, string>
    {
        { OperationObjectBaseType.Plain, "tile_plain" },
        { OperationObjectBaseType.Hill, "tile_hill" },
        { OperationObjectBaseType.Sea, "tile_sea" },
    };

    /// <summary>Played when a tile is selected, by what stands on it: trees or a building.</summary>
    static string TileBuildSound(BuildType type)
    {
        return type == BuildType.Forest || type == BuildType.Bush ? "tile_forest" : "tile_building";
    }

    /// <summary>The background of each scene, by the name game_config.xml gives it.</summary>
    static readonly string[] SceneBackgrounds = { "plain_background", "hill_background", "coast_background" };

    /// <summary>The map: city, scenes and layers, touch, the tiles and their dialogs and data.</summary>
    static void GameMap(GameObject ui, GameMessageUI message)
    {
        foreach (string layer in MapSortingLayers)
        {
            if (!Physics2D.SortingLayers.Contains(layer))
            {
                Physics2D.SortingLayers.Add(layer);
            }
        }

        // Looks at the middle of the map: the city above, the first scene's tiles below.
        GameObject mainCamera = Go("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0f, 0f, -10f);
        Add<Camera>(mainCamera, "m_OrthographicSize", 5f);
        Add<TouchManager>(Go("TouchManager"));

        Add<OperationObjectTypeData>(Go("OperationObjectTypeData"), "m_typePrefab", TilePrefab());
        Add<OperationObjectBuildData>(Go("OperationObjectBuildData"));
        Add<OperationObjectTextData>(Go("OperationObjectTextData"));
        DisplayData();
        SoundConfig();
        ButtonDisplayData();
        GroundDisplayData();

        Map(TileConfirmUI(ui, "CityInfoUI"));

        Add<OperationObjectController>(Go("OperationObjectController"),
            "m_forestInitCountRange", new Vector2(200f, 500f),
            "m_logInfo", "Log the forest: each month takes wood and earns money, until the wood runs out.",
            "m_prospectInfo", "Survey this land for coal or gas. It takes two months, and only one survey can start each month.",
            "m_plantInfo", "Plant trees here. The forest grows wood and cleans the air.",
            "m_destroyInfo", "Pull the building down. No money comes back.",
            "m_cancelInfo", "Stop the work under way. The money spent does not come back.",
            "m_cleanupInfo", "Clear the rubble so that the land can be used again.",
            "m_moneyLackInfo", "Not enough money.",
            "m_prospectName", "Prospect",
            "m_logName", "Log",
            "m_plantName", "Plant trees",
            "m_destroyName", "Demolish",
            "m_cleanupName", "Clean up",
            "m_cancelName", "Cancel work",
            "m_informationUI", InformationUI(ui),
            "m_buildUI", BuildUI(ui),
            "m_messageUI", message,
            "m_confirmUI", TileConfirmUI(ui, "ConfirmUI"));

        // No configs listed: Config/game_config is the map.
        Add<OperationObjectConfig>(Go("OperationObjectConfig"), "m_configs", new object[0]);
    }

    // ------------------------------------------------------------------ scenes

    /// <summary>SceneManager in Drag mode with the city's Main scene on top and Scene1..Scene5 below it,
    /// five units apart: a drag of half the screen moves one scene.</summary>
    static void Map(OperationObjectConfirmUI cityInfoUI)
    {
        GameObject manager = Go("SceneManager");
        List<Scene> scenes = new List<Scene>();
        foreach (SceneType type in Enum.GetValues(typeof(SceneType)))
        {
            GameObject go = Go(type.ToString(), manager);
            go.transform.localPosition = type == SceneType.Main
                ? new Vector3(0f, 3f, 0f)
                : new Vector3(0f, -2f - 5f * ((int)type - 1), 0f);
            // The Main scene's sky is part of the scene; the other scenes' grounds come from the config.
            object[] sky = type == SceneType.Main
                ? new[] { New(typeof(LayerConfig), "m_prefab", Ground("city_background"), "m_position", Vector3.zero) }
                : new object[0];
            Layer background = MapLayer(go, "Background", LayerType.Background, -100f, -10f, sky);
            Layer middleground = MapLayer(go, "Middleground", LayerType.Middleground, 0f, 100f, new object[0]);
            Layer foreground = MapLayer(go, "Foreground", LayerType.Foreground, 100f, 150f, new object[0]);
            scenes.Add(Add<Scene>(go,
                "m_type", type,
                "m_spriteSortingLayerName", type.ToString(),
                "m_layers", new object[] { background, middleground, foreground }));
        }

        City(scenes[0].gameObject);

        Add<SceneManager>(manager,
            "m_scenes", scenes.ToArray(),
            "m_sceneBeginPosition", new Vector3(0f, -2f, 0f),
            "m_sceneDeltaPosition", new Vector3(0f, -5f, 0f),
            "m_scrollDownTargetPosition", new Vector3(0f, -12f, 0f),
            "m_scrollUpTargetPosition", new Vector3(0f, -2f, 0f),
            "m_scrollDragSpeed", 10f,
            "m_sceneClampHeight", new Vector2(0f, 20f),
            "m_cityInfoUI", cityInfoUI,
            "m_sceneMode", "Drag");
    }

    /// <summary>A layer of a scene: its sprites take the sorting orders from firstOrder up to endOrder.</summary>
    static Layer MapLayer(GameObject scene, string name, LayerType type, float firstOrder, float endOrder, object[] spriteConfigs)
    {
        return Add<Layer>(Go(name, scene),
            "m_type", type,
            "m_spriteSortingOrderRange", new Vector2(firstOrder, endOrder),
            "m_spriteConfigs", spriteConfigs);
    }

    /// <summary>The city's four sprites, its collider (tagged "City", for the level dialog) and a config
    /// for each population level.</summary>
    static void City(GameObject main)
    {
        GameObject go = Go("City", main);
        go.tag = "City";
        go.AddComponent<BoxCollider2D>().size = new Vector2(6f, 2.5f);
        string[] parts = { "Left", "Middle", "Right", "Extra" };
        Vector3[] positions = { new Vector3(-2f, 0f, 0f), new Vector3(0f, 0.2f, 0f), new Vector3(2f, 0f, 0f), new Vector3(0f, 1f, 0f) };
        Vector2[] sizes = { new Vector2(200f, 150f), new Vector2(200f, 200f), new Vector2(200f, 150f), new Vector2(100f, 100f) };
        SpriteRenderer[] renderers = new SpriteRenderer[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject part = Go(parts[i], go);
            part.transform.localPosition = positions[i];
            renderers[i] = part.AddComponent<SpriteRenderer>();
            renderers[i].sortingLayerName = "Main";
            renderers[i].sortingOrder = 1 + i;
        }

        string[][] texts =
        {
            new[] { "Small Town", "A quiet town. Give it power and clean air, and people will come." },
            new[] { "Town", "A busy town with new streets and shops." },
            new[] { "City", "A real city: offices, schools and a growing skyline." },
            new[] { "Metropolis", "A great city that never sleeps, and never stops needing power." },
        };
        City city = Add<City>(go, "m_left", renderers[0], "m_middle", renderers[1], "m_right", renderers[2], "m_extra", renderers[3]);
        object[] configs = new object[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            int level = i + 1;
            Sprite[] sprites = parts.Select((p, j) => new Sprite("city_lv" + level + "_" + p.ToLower(), sizes[j].x, sizes[j].y)).ToArray();
            configs[i] = Elem(city, "m_configs", "level", level, "name", texts[i][0], "desc", texts[i][1],
                "leftSprite", sprites[0], "middleSprite", sprites[1], "rightSprite", sprites[2], "extraSprite", sprites[3]);
            if (level == 1)
            {
                for (int j = 0; j < renderers.Length; j++)
                {
                    renderers[j].sprite = sprites[j];
                }
            }
        }
        Set(city, "m_configs", configs);
    }

    // ------------------------------------------------------------------ the tile

    /// <summary>OperationObjectTypeData's tile: the main touchable, four ring buttons (tagged "Operation",
    /// hidden until the tile is selected), state and resource indicators, shadow, "new" marker and
    /// cursor. The ring opens at the middle of the screen.</summary>
    static GameObject TilePrefab()
    {
        GameObject tile = Go("Tile");
        TouchableObject main = Touchable(tile, "Main", new Sprite("unknown", 140, 100), new Vector2(1.4f, 1f));
        object[] buttons = new object[4];
        for (int i = 0; i < buttons.Length; i++)
        {
            TouchableObject button = Touchable(tile, "Button" + i, new Sprite("information_btn", 80, 80), new Vector2(0.8f, 0.8f));
            button.tag = "Operation";
            button.gameObject.SetActive(false);
            buttons[i] = button;
        }

        GameObject state = Go("State", tile, false);
        GameObject stateInfo = Go("Info", state);
        stateInfo.AddComponent<MeshRenderer>();
        OperationObjectStateIndicator stateIndicator = Add<OperationObjectStateIndicator>(state,
            "m_background", state.AddComponent<SpriteRenderer>(),
            "m_info", stateInfo.AddComponent<TextMesh>(),
            "m_bgSprites", new[] { "building", "prospecting", "logging", "planting", "cleaning" }
                .Select(s => (object)new Sprite(s + "_state", 40, 40)).ToArray());

        GameObject resource = Go("Resource", tile, false);
        OperationObjectResourceIndicator resourceIndicator = Add<OperationObjectResourceIndicator>(resource,
            "m_coalSprite", new Sprite("coal_icon", 40, 40),
            "m_gasSprite", new Sprite("gas_icon", 40, 40),
            "m_spriteRender", resource.AddComponent<SpriteRenderer>());

        GameObject shadowGo = Go("Shadow", tile);
        shadowGo.transform.localPosition = new Vector3(0f, -0.55f, 0f);
        OperationObjectShadow shadow = Add<OperationObjectShadow>(shadowGo, "m_spriteRender", shadowGo.AddComponent<SpriteRenderer>());
        Set(shadow, "m_configs", new object[]
        {
            Elem(shadow, "m_configs", "type", OperationObjectShadow.ShadowType.Land, "sprite", new Sprite("shadow_land", 140, 40)),
            Elem(shadow, "m_configs", "type", OperationObjectShadow.ShadowType.Sea, "sprite", new Sprite("shadow_sea", 140, 40)),
        });

        GameObject marker = Go("New", tile, false);
        marker.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        SpriteRenderer newIndicator = marker.AddComponent<SpriteRenderer>();
        newIndicator.sprite = new Sprite("new_marker", 40, 40);

        GameObject cursor = Go("Cursor", tile, false);
        cursor.AddComponent<SpriteRenderer>().sprite = new Sprite("cursor", 40, 40);

        Add<OperationObject>(tile,
            "m_mainObject", main,
            "m_subobjects", buttons,
            "m_stateIndicator", stateIndicator,
            "m_resourceIndicator", resourceIndicator,
            "m_operationObjectShadow", shadow,
            "m_newIndicator", newIndicator,
            "m_cursor", cursor,
            "m_operationPosition", Vector3.zero);
        return Engine.MakeAsset(tile);
    }

    /// <summary>A sprite with a 2D collider of the given size, in world units, that takes presses.</summary>
    static TouchableObject Touchable(GameObject parent, string name, Sprite sprite, Vector2 size)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<SpriteRenderer>().sprite = sprite;
        go.AddComponent<BoxCollider2D>().size = size;
        return go.AddComponent<TouchableObject>();
    }

    // ------------------------------------------------------------------ data tables

    /// <summary>A sprite named after each base and build type, and the display prefabs of the animated
    /// grounds and buildings (GameSceneAnimations).</summary>
    static void DisplayData()
    {
        OperationObjectDisplayData display = Add<OperationObjectDisplayData>(Go("OperationObjectDisplayData"),
            "m_unknownSprite", new Sprite("unknown", 140, 100));
        Set(display, "m_baseTypeDisplayDatas", BaseTypes().Select(t =>
            Elem(display, "m_baseTypeDisplayDatas", "baseType", t, "displaySprite", new Sprite(t.ToString(), 140, 100),
                "displayPrefab", DisplayPrefab(t))).ToArray());
        Set(display, "m_buildTypeDisplayDatas", BuildTypes().Select(t =>
            Elem(display, "m_buildTypeDisplayDatas", "buildType", t, "displaySprite", new Sprite(t.ToString(), 140, 100),
                "displayPrefab", DisplayPrefab(t))).ToArray());
    }

    /// <summary>Every base type, None aside.</summary>
    static IEnumerable<OperationObjectBaseType> BaseTypes()
    {
        return Enum.GetValues(typeof(OperationObjectBaseType)).Cast<OperationObjectBaseType>().Distinct()
            .Where(t => t != OperationObjectBaseType.None);
    }

    /// <summary>Every build type, None aside.</summary>
    static IEnumerable<BuildType> BuildTypes()
    {
        return Enum.GetValues(typeof(BuildType)).Cast<BuildType>().Distinct().Where(t => t != BuildType.None);
    }

    /// <summary>The tiles' sounds, by ground and by building.</summary>
    static void SoundConfig()
    {
        OperationObjectSoundConfig sounds = Add<OperationObjectSoundConfig>(Go("OperationObjectSoundConfig"),
            "m_defaultSoundName", TileButtonSound);
        Set(sounds, "m_baseTypeConfigs", TileBaseSounds.Select(p =>
            Elem(sounds, "m_baseTypeConfigs", "baseType", p.Key, "soundName", p.Value)).ToArray());
        Set(sounds, "m_buildTypeConfigs", BuildTypes().Select(t =>
            Elem(sounds, "m_buildTypeConfigs", "buildType", t, "soundName", TileBuildSound(t))).ToArray());
    }

    /// <summary>The ring buttons' sprites: information_btn, build_btn, and so on.</summary>
    static void ButtonDisplayData()
    {
        TouchableObjectDisplayData buttons = Add<TouchableObjectDisplayData>(Go("TouchableObjectDisplayData"));
        Set(buttons, "m_spriteConfigs", Enum.GetValues(typeof(TouchableObjectType)).Cast<TouchableObjectType>().Select(t =>
            Elem(buttons, "m_spriteConfigs", "type", t, "sprite", new Sprite(t.ToString().ToLower() + "_btn", 80, 80))).ToArray());
    }

    /// <summary>A prefab for each background of game_config.xml.</summary>
    static void GroundDisplayData()
    {
        SceneGroundDisplayData grounds = Add<SceneGroundDisplayData>(Go("SceneGroundDisplayData"));
        Set(grounds, "m_groundDatas", SceneBackgrounds.Select(name =>
            Elem(grounds, "m_groundDatas", "name", name, "prefab", Ground(name))).ToArray());
    }

    /// <summary>A background prefab: a strip as wide as the screen and as high as a scene.</summary>
    static GameObject Ground(string name)
    {
        GameObject prefab = Go(name);
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(name, 1800, 500);
        return Engine.MakeAsset(prefab);
    }

    // ------------------------------------------------------------------ dialogs

    /// <summary>The tile's information: the card (picture, name, rows of stats, the description on its
    /// back) and the info panel with its Confirm button.</summary>
    static OperationObjectInformationUI InformationUI(GameObject ui)
    {
        GameObject go = Go("InformationUI", ui, false);
        return Add<OperationObjectInformationUI>(go,
            "m_baseInfoUI", InfoCard(go, 8),
            "m_baseConfirmUI", ConfirmUI(go, "Dialog"));
    }

    /// <summary>A confirm dialog of a tile action or of the city: a simple card and the panel.</summary>
    static OperationObjectConfirmUI TileConfirmUI(GameObject ui, string name)
    {
        GameObject go = Go(name, ui, false);
        return Add<OperationObjectConfirmUI>(go,
            "m_baseInfoUI", InfoCard(go, 0),
            "m_baseConfirmUI", ConfirmUI(go, "Dialog"));
    }

    static OperationObjectBaseInfoUI InfoCard(GameObject parent, int rows)
    {
        GameObject go = Go("Card", parent);
        GameObject back = Go("Back", go, false);
        return Add<OperationObjectBaseInfoUI>(go,
            "m_sprite", Sprite(go, "Picture", "", 300, 200),
            "m_name", Label(go, "Name", ""),
            "m_backDesc", Label(back, "Desc", ""),
            "m_dataUIs", DataRows(go, rows),
            "m_backDataUIs", DataRows(back, rows),
            "m_backData", back,
            "m_turnbackButton", Button(go, "Flip", "More"));
    }

    /// <summary>Rows of stats, an icon and a value each.</summary>
    static object[] DataRows(GameObject parent, int count)
    {
        object[] rows = new object[count];
        for (int i = 0; i < count; i++)
        {
            GameObject row = Go("Row" + i, parent);
            row.transform.localPosition = new Vector3(0f, -40f * i, 0f);
            rows[i] = Add<OperationObjectDataUI>(row, "m_icon", Sprite(row, "Icon", "", 32, 32), "m_value", Label(row, "Value", ""));
        }
        return rows;
    }

    /// <summary>The carousel of build cards in a centring grid, the price panel, and the arrows.</summary>
    static OperationObjectBuildUI BuildUI(GameObject ui)
    {
        GameObject go = Go("BuildUI", ui, false);
        GameObject view = Go("ScrollView", go);
        view.AddComponent<BoxCollider>().size = new Vector3(1200f, 400f, 0f);
        UIScrollView scrollView = view.AddComponent<UIScrollView>();
        GameObject gridGo = Go("Grid", view);
        UIGrid grid = gridGo.AddComponent<UIGrid>();
        grid.cellWidth = 400f;
        gridGo.AddComponent<UICenterOnChild>();
        OperationObjectBaseConfirmUI confirm = ConfirmUI(go, "Dialog");
        Set(confirm, "m_mode", OperationObjectBaseConfirmUI.ConfirmMode.ConfirmMoneyAndCancel);
        Set(confirm, "m_type", OperationObjectBaseConfirmUI.IndicatorType.Build);
        return Add<OperationObjectBuildUI>(go,
            "m_buildInfoPrefab", BuildInfoPrefab(),
            "m_infoGrid", grid,
            "m_scrollView", scrollView,
            "m_confirmUI", confirm,
            "m_preBuildButton", Button(go, "Previous", null, "arrow_left"),
            "m_postBuildButton", Button(go, "Next", null, "arrow_right"));
    }

    /// <summary>A build card: picture and name in front; name, description and stats on the back.</summary>
    static GameObject BuildInfoPrefab()
    {
        GameObject go = Go("BuildInfo");
        GameObject back = Go("Back", go, false);
        Add<OperationObjectBuildInfoUI>(go,
            "m_sprite", Sprite(go, "Picture", "", 300, 200),
            "m_frontName", Label(go, "Name", ""),
            "m_backName", Label(back, "Name", ""),
            "m_backDesc", Label(back, "Desc", ""),
            "m_dataUIs", DataRows(go, 7),
            "m_backDataUIs", DataRows(back, 7),
            "m_backData", back,
            "m_turnbackButton", Button(go, "Flip", "More"));
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = LayerMask.NameToLayer("NGUI");
        }
        return Engine.MakeAsset(go);
    }
}
