/*
 * Checks the game scene's clouds, the date scroller, the isometric map loader and importer, and a
 * set of developer scenes. Most tests open a Session and read back positions, labels, log output
 * or component fields. Start opens a session on a named scene instead of a new game. Find and All
 * fetch transforms so that asserts can read positions directly. Timed tests advance the clock with
 * Player.Run or "wait" commands and check values at known points in a scene's timeline. The
 * importer test points GAME_DATA_PATH at a temporary folder and clears it again in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The clouds of the game scene, the date scroller, the isometric map and the developer
/// scenes.</summary>
public class DevTests
{
    /// <summary>
    /// Starts the named scene directly, unlike the game tests that go through ToNewGame.
    /// </summary>
    static Session Start(string scene)
    {
        Session s = new Session();
        s.Player.Start(scene);
        return s;
    }

    /// <summary>
    /// GameObject.Find returns null when no object matches, so a missing object fails here with a
    /// NullReferenceException, not with an assertion.
    /// </summary>
    static Transform Find(string path)
    {
        return GameObject.Find(path).transform;
    }

    /// <summary>
    /// Matches on the last two path segments only, parent name then own name, so inactive objects
    /// and objects without a parent are skipped. The index-based asserts below depend on the order
    /// that SceneObjects yields.
    /// </summary>
    static List<Transform> All(string path)
    {
        return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.transform.parent != null
            && (go.transform.parent.name + "/" + go.name) == path).Select(go => go.transform).ToList();
    }

    [Fact]
    public void CloudsDriftRightOverTheCityAndComeBackFromTheLeft()
    {
        using (Session s = new Session().ToNewGame())
        {
            List<Transform> clouds = All("Clouds/Cloud(Clone)");
            Assert.Equal(6, clouds.Count);
            // Six clouds, each starting somewhere between -12.6 and 9.1 on x.
            Assert.All(clouds, c => Assert.InRange(c.position.x, -12.6f, 9.1f));
            float[] before = clouds.Select(c => c.position.x).ToArray();
            s.Do("wait 5");
            // 100 frames of 0.002 to 0.004 units each, unless the cloud passed the right edge.
            for (int i = 0; i < clouds.Count; i++)
            {
                float moved = clouds[i].position.x - before[i];
                // The 1e-3 slack absorbs float error at both ends of the 0.2 to 0.4 range. A cloud
                // that wrapped during the wait sits left of -4.5, so its negative move still
                // passes.
                Assert.True((moved >= 0.2f - 1e-3f && moved <= 0.4f + 1e-3f) || clouds[i].position.x < -4.5f, moved.ToString());
            }
            // Placing a cloud just past 9.1 and running one frame forces the wrap. The cloud must
            // reappear between -12.6 and -4.5 on x, at a height between 3 and 5.
            clouds[0].position = new Vector3(9.2f, clouds[0].position.y, 0f);
            s.Player.Run(Player.FrameTime);
            Assert.InRange(clouds[0].position.x, -12.6f, -4.5f);
            Assert.InRange(clouds[0].position.y, 3f, 5f);
        }
    }

    [Fact]
    public void TheDateScrollerRollsAMonthEveryThreeSecondsAndTheYearAfterTwelve()
    {
        using (Session s = Start("Time_Scoller"))
        {
            // Carriage returns are stripped, so the trailing \n pins the whole value; "Month: 1\n"
            // cannot match "Month: 12".
            Assert.Contains("label  UI Root/Date/Month: 1\n", s.Look().Replace("\r", ""));
            Transform month = Find("Date/Month");
            s.Do("wait 1");
            // At one second, before the first change at three, the month label's y must already
            // lie between 1 and 25.
            Assert.InRange(month.position.y, 1f, 25f);
            s.Do("wait 2");
            string look = s.Look().Replace("\r", "");
            Assert.Contains("Date/Month: 2\n", look);
            Assert.Contains("Date/MonthNext: 3\n", look);
            // At 3 s the month is 2. Thirty more seconds is ten more changes, which reaches 12,
            // with 1 showing as the next month and the year still 1.
            s.Player.Run(30f);
            look = s.Look().Replace("\r", "");
            Assert.Contains("Date/Month: 12\n", look);
            Assert.Contains("Date/MonthNext: 1\n", look);
            Assert.Contains("Date/Year: 1\n", look);
            // At 36.6 s in all, the twelfth change at 36 s has passed. The month wraps to 1 and
            // the year rolls over to 2.
            s.Player.Run(3.6f);
            look = s.Look().Replace("\r", "");
            Assert.Contains("Date/Month: 1\n", look);
            Assert.Contains("Date/Year: 2\n", look);
            Assert.Contains("Date/YearNext: 3\n", look);
        }
    }

    [Fact]
    public void TheIsometricLoaderLaysOutTheMapRowByRow()
    {
        using (Session s = Start("IsometricLoader"))
        {
            // Keeps each tile's sprite line in listing order and takes its last word, the sprite
            // name.
            string[] tiles = s.Look().Split('\n').Where(l => l.StartsWith("sprite IsometricMap/Tile(Clone)"))
                .Select(l => l.Trim().Split(' ').Last()).ToArray();
            Assert.Equal("grass grass water water grass grass grass water grass grass water water", string.Join(" ", tiles));
            // Centred: 3 rows by 4 columns of 0.64 x 0.32 tiles start half a tile left and 0.4 up;
            // each tile of a row steps right and down, each row left and down.
            List<Transform> placed = All("IsometricMap/Tile(Clone)");
            // Traced: the first tile sits at (-0.16, 0.4). Column 1 adds (+0.32, -0.16), giving
            // (0.16, 0.24). Row 1 instead adds (-0.32, -0.16), giving (-0.48, 0.24).
            Assert.Equal(new Vector3(-0.16f, 0.4f, 0f), placed[0].localPosition);
            Assert.Equal(new Vector3(0.16f, 0.24f, 0f), placed[1].localPosition);
            Assert.Equal(new Vector3(-0.48f, 0.24f, 0f), placed[4].localPosition);
            // The last of the twelve tiles has sorting order 11, the same as its index.
            Assert.Equal(11, placed[11].GetComponent<SpriteRenderer>().sortingOrder);
        }
    }

    [Theory]
    [InlineData("isometric", 4, "4 4 4")]
    [InlineData("isometric", 5, "5 5 2")]
    [InlineData("orthogonal", 4, null)]
    [InlineData("Isometric", 4, null)]
    public void TheImporterReadsOnlyIsometricMapsInRowsOfTheLayersWidth(string orientation, int width, string rows)
    {
        // Patches a copy of the shipped map: the orientation attribute, then the Ground layer's
        // width.
        string map = File.ReadAllText(Path.Combine(Application.dataPath, "Maps", "isometric_grass_and_water.tmx"))
            .Replace("orientation=\"isometric\"", "orientation=\"" + orientation + "\"")
            .Replace("<layer name=\"Ground\" width=\"4\"", "<layer name=\"Ground\" width=\"" + width + "\"");
        // A folder with a fresh GUID name per run keeps runs from sharing a map file.
        string assets = Path.Combine(Path.GetTempPath(), "game-map-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(assets, "Maps"));
        File.WriteAllText(Path.Combine(assets, "Maps", "map.tmx"), map);
        // LoadMap is then given a path relative to this folder, so the variable is set before the
        // call and cleared in the finally block.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", assets);
        try
        {
#pragma warning disable 618
            // Warning 618 is the obsolete-member warning, silenced for this one call only.
            SimpleTiledMapData data = SimpleTiledMapImporter.LoadMap("Maps/map.tmx");
#pragma warning restore 618
            // With width 5 the twelve values fall into rows of 5, 5 and 2. An "orthogonal" or
            // capitalised "Isometric" orientation gives a null result, which equals the null rows.
            Assert.Equal(rows, data == null ? null : string.Join(" ", data.MapData.Select(r => r.Count)));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
            Directory.Delete(assets, true);
        }
    }

    [Theory]
    [InlineData("IsometricRendererTest", "Render", "sprite IsometricMap/Tile(Clone): water")]
    [InlineData("SimpleTiledMapImporterTest", "LoadMap", "height : 3\nwidth : 4\n1\n1\n2\n2\n")]
    [InlineData("GameSoundTest", "", "awake\ncreate\n")]
    [InlineData("OperationObjectTest", "StateChange", "Middleground/Tile(Clone)/State: building_state")]
    public void AnOnGuiButtonDoesItsJob(string scene, string button, string shown)
    {
        using (Session s = Start(scene))
        {
            // The button must be listed before it is pressed. The expected text must also be
            // absent beforehand, so its appearance afterwards can only come from the press.
            Assert.Contains("gui    " + button + "\n", s.Look().Replace("\r", ""));
            Assert.DoesNotContain(shown, s.Output + s.Look());
            s.Do("gui " + button);
            Assert.Contains(shown, (s.Output + s.Look()).Replace("\r", ""));
        }
    }

    [Theory]
    [InlineData("GamePauseTest", "False\n")]
    [InlineData("GameSoundTest", "awake\n[scene GameSoundTest]\ntest_sound\n")]
    [InlineData("NGUITest", "[scene NGUITest]\nTrue\n== NGUITest\nlabel  UI Root/TestLabel: First line\nSecond line\n")]
    [InlineData("TextAssetTest", "game_config\n")]
    public void AStartScriptLogsOrShowsWhatItIsGiven(string scene, string logged)
    {
        using (Session s = Start(scene))
        {
            // Output and screen are joined, so an expected text can begin in the log and end on
            // the screen, as in the NGUITest case.
            Assert.Contains(logged, (s.Output + s.Look()).Replace("\r", ""));
        }
    }

    [Fact]
    public void OperationObjectTestSelectsTheTileAndCyclesItsStates()
    {
        using (Session s = Start("OperationObjectTest"))
        {
            // The first StateChange gives the tile a state before Select shows its two buttons.
            s.Do("gui StateChange", "gui Select", "wait 1");
            string look = s.Look();
            Assert.Contains("Tile(Clone)/Button0: information_btn", look);
            Assert.Contains("Tile(Clone)/Button1: cancel_btn", look);
            s.Do("gui Unselect", "wait 1");
            Assert.DoesNotContain("Tile(Clone)/Button0", s.Look());
            // States 2..5, then 6 % 6 = None, which hides the indicator.
            s.Do("gui StateChange", "gui StateChange", "gui StateChange", "gui StateChange");
            Assert.Contains("Tile(Clone)/State: cleaning_state", s.Look());
            s.Do("gui StateChange");
            Assert.DoesNotContain("Tile(Clone)/State", s.Look());
        }
    }

    [Fact]
    public void TheMarketTestFillsTheChartAndLogsATrade()
    {
        using (Session s = Start("GameCarbonMarketUITest"))
        {
            Assert.Equal(8, s.Look().Split('\n').Count(l => l.Contains("PriceLine/PriceNode(Clone)")));
            // A slider value of 1 logs a buy of 10, and the sell that follows logs 8.
            s.Do("click BuyCarbon", "slide CarbonAmount 1", "click ConfirmBuy");
            Assert.Contains("buy carbon 10", s.Output);
            s.Do("click SellCarbon", "slide CarbonAmount 1", "click ConfirmSell");
            Assert.Contains("sell carbon 8", s.Output);
        }
    }

    [Fact]
    public void TheLineTestSpreadsItsPointsAcrossTheScreen()
    {
        using (Session s = Start("LineRenderTest"))
        {
            List<Transform> nodes = All("Line/Node(Clone)");
            Assert.Equal(8, nodes.Count);
            Assert.Equal(7, All("Line/Segment(Clone)").Count);
            // Eight nodes with seven segments joining neighbours, and the ends 1216 apart.
            Assert.Equal(-608f, nodes[0].localPosition.x, 3);
            Assert.Equal(608f, nodes[7].localPosition.x, 3);
            Assert.All(nodes, n => Assert.InRange(n.localPosition.y, -64f, 64f));
        }
    }

    [Fact]
    public void TheSequenceTestMovesTurnsAndFadesTheCar()
    {
        using (Session s = Start("TestSequence"))
        {
            Transform cedan = Find("Cedan");
            // Start ran a second ago: the moves end at 3 and 8.5 s, the turns at 4.5 and 10 s, and
            // the fade runs from 7 to 10 s.
            s.Player.Run(2.5f);
            Assert.Equal(-2f, cedan.position.x, 2);
            s.Player.Run(1.5f);
            Assert.Equal(180f, cedan.eulerAngles.y, 1);
            Assert.DoesNotContain("(alpha", s.Look());
            // Another 4 s reaches 9 s, after the second move (8.5) and partway through the fade.
            // The final 2 s reaches 11 s, past both the second turn and the fade's end at 10, so
            // the alpha is 0.00.
            s.Player.Run(4f);
            Assert.Equal(0f, cedan.position.x, 2);
            Assert.Contains("sprite Cedan: cedan (alpha", s.Look());
            s.Player.Run(2f);
            Assert.Equal(0f, cedan.eulerAngles.y, 1);
            Assert.Contains("sprite Cedan: cedan (alpha 0.00)", s.Look());
        }
    }

    [Fact]
    public void ThePathTestsFollowTheirPaths()
    {
        using (Session s = Start("TestPath"))
        {
            s.Player.Run(10f);
            Assert.Equal(new Vector3(4f, -2f, 0f), Find("People").position);
            Assert.Equal(new Vector3(4f, 2f, 0f), Find("Fly").position);
        }
        using (Session s = Start("HOPathTest"))
        {
            // GetPoints gives the three points of the path as it stands in the scene.
            Vector3[] points = GameObject.Find("Path").GetComponent<Holoville.HOTween.Path.HOPath>().GetPoints();
            Assert.Equal(new[] { new Vector3(2f, 1f, 0f), new Vector3(3f, 2f, 0f), new Vector3(4f, 1f, 0f) }, points);
        }
    }

    [Fact]
    public void TheTweenTestsTintTheTentAndFlipTheCard()
    {
        using (Session s = Start("TestColorTween"))
        {
            SpriteRenderer tent = GameObject.Find("Tent").GetComponent<SpriteRenderer>();
            s.Player.Run(2f);
            // At 2 s the green channel is 190/255. At 5 s it is back to 1.
            Assert.Equal(190f / 255f, tent.color.g, 2);
            s.Player.Run(3f);
            Assert.Equal(1f, tent.color.g, 2);
        }
        using (Session s = Start("CardEffectTest"))
        {
            Transform card = Find("Card");
            // The button is pressed through GUILayout.Press, not s.Do. The x scale is 0 at 0.55 s,
            // mid-flip, and back to 1 by 1.05 s.
            GUILayout.Press("Do");
            s.Player.Run(0.55f);
            Assert.Equal(0f, card.localScale.x, 2);
            s.Player.Run(0.5f);
            Assert.Equal(1f, card.localScale.x, 2);
        }
    }

    [Fact]
    public void TheSettingTestsSetTheCameraFrameRateAndLine()
    {
        using (Session s = Start("CameraAspectTest"))
        {
            // 640 by 1136 is a portrait aspect of about 0.5634, checked to four places.
            Assert.Equal(640f / 1136f, Camera.main.aspect, 4);
        }
        using (Session s = Start("Demo"))
        {
            Assert.Equal(30, Application.targetFrameRate);
            Assert.False(Input.multiTouchEnabled);
        }
        using (Session s = Start("CustomLineRendererTest"))
        {
            // Inspector.Get reads the field m_vertices by name.
            IList<CustomLineVertex> vertices = (IList<CustomLineVertex>)Inspector.Get(GameObject.Find("Line").GetComponent<CustomLineRenderer>(), "m_vertices");
            Assert.Equal(new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 2f, 0f), new Vector3(1f, 3f, 0f) }, vertices.Select(v => v.position));
            Assert.All(vertices, v => Assert.Equal(0.02f, v.width, 4));
        }
    }
}
