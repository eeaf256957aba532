/*
 * Drives the game scene through a scripted Session and checks the results. Each test starts a
 * session, often already in a new game, and sends text commands such as click, wait, drag, swipe
 * and tap. It then checks the UI text that Look returns, the "[scene ...]" lines in Output, stored
 * settings, or files under DataPath. Commands passed to one Do call run in order, and each "wait
 * n" gives tips, dialogs and scene loads time to appear before the next assertion. Sessions built
 * with "Type.field=value" overrides reach endings such as bankruptcy or the last turn within one
 * month.
 */
using System.Globalization;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game scene: a new game plays its turns, saves, continues, wins and loses.</summary>
public class GameTests
{
    /// <summary>
    /// Reads the panel's local y from the live scene object, so the drag test compares positions in
    /// the panel's parent space. GameObject.Find returns null when no active object has that name,
    /// so a hidden or missing panel makes this throw.
    /// </summary>
    static float LocalY(string name)
    {
        return GameObject.Find(name).transform.localPosition.y;
    }

    [Fact]
    public void NewGameTakesANameShowsTheTipsAndTheTutorialThenPlay()
    {
        // ToMainMenu stops at the menu so the test can click NewGame itself and see the name
        // prompt; the 1.5-second wait covers the loading scene.
        using (Session s = new Session().ToMainMenu())
        {
            s.Do("click NewGame", "wait 1.5");
            string look = s.Look();
            Assert.Contains("label  UI Root/InputUI/Prompt: Your name, mayor?", look);
            Assert.Contains("A new month begins.", look);
            // While the name prompt is up, NextTurn is disabled, so a month cannot be ended before
            // a name is entered.
            Assert.Contains("button UI Root/TurnUI/NextTurn (disabled)", look);

            // Typing the name closes the prompt and shows a tip; the later 4-second wait lets the
            // tutorial panel open after it.
            s.Do("type Name", "wait 2");
            Assert.DoesNotContain("InputUI", s.Look());
            Assert.Contains("Tap a tile to see what you can do with it.", s.Look());
            s.Do("wait 4");
            Assert.Contains("label  UI Root/TutorialUI/Text:", s.Look());

            s.Do("click TutorialUI/Close");
            // Carriage returns are removed so that a "\n" right after a button name proves the
            // line has no " (disabled)" suffix.
            look = s.Look().Replace("\r", "");
            Assert.DoesNotContain("TutorialUI", look);
            Assert.Contains("button UI Root/TurnUI/NextTurn\n", look);
            Assert.Contains("button UI Root/ModeUI/Trade\n", look);

            // A full turn has to run before the save file exists, which is why the save is read
            // only after NextTurn.
            s.NextTurn();
            string save = File.ReadAllText(Path.Combine(s.DataPath, "Save", "game_save.xml"));
            Assert.Contains("player_name=\"\"", save);
        }
    }

    [Fact]
    public void NextTurnAsksFirstThenComputesTheMonthAndSaves()
    {
        using (Session s = new Session().ToNewGame())
        {
            // Clicking NextTurn only opens a confirm dialog and disables the mode bar; Cancel
            // closes the dialog and ends no month.
            s.Do("click NextTurn");
            Assert.Contains("label  UI Root/TurnUI/ConfirmUI/Info: End this month?", s.Look());
            Assert.Contains("button UI Root/ModeUI/Trade (disabled)", s.Look());
            s.Do("click TurnUI/ConfirmUI/Cancel");
            Assert.DoesNotContain("ConfirmUI/Info", s.Look());
            Assert.Contains("button UI Root/TurnUI/NextTurn\n", s.Look().Replace("\r", ""));

            // After a confirmed turn the month label reads 2, and the money label can no longer
            // read exactly 3000.
            s.NextTurn();
            string look = s.Look();
            Assert.Contains("UI Root/TurnUI/MonthNext: 2", look);
            Assert.DoesNotContain("UI Root/InfoUI/Money: 3000\n", look.Replace("\r", ""));
            string save = File.ReadAllText(Path.Combine(s.DataPath, "Save", "game_save.xml"));
            // The save counts finished turns, so after one turn it holds 1 while the screen
            // already shows month 2.
            Assert.Contains("turn_count=\"1\"", save);
            Assert.Contains("button UI Root/TurnUI/NextTurn\n", look.Replace("\r", ""));
        }
    }

    [Fact]
    public void InfoPanelSlidesDownAndUpWithDrags()
    {
        using (Session s = new Session().ToNewGame())
        {
            float hidden = LocalY("InfoUI");
            // A 40-unit drag moves the panel a full 100 units, so the panel snaps between two
            // positions instead of following the drag; the third argument of Assert.Equal compares
            // to one decimal place.
            s.Do("drag InfoUI 0 -40");
            Assert.Equal(hidden - 100f, LocalY("InfoUI"), 1);
            s.Do("drag InfoUI 0 40");
            Assert.Equal(hidden, LocalY("InfoUI"), 1);
            Assert.Contains("label  UI Root/InfoUI/Level: 1", s.Look());
        }
    }

    [Fact]
    public void ModeBarSwitchesThePanels()
    {
        using (Session s = new Session().ToNewGame())
        {
            // The map is hidden under each panel, the first one included, and back in Build mode.
            const string map = "sprite SceneManager/Main/Background";
            // Each mode button swaps the open panel, and the assertions check that the previous
            // panel is gone before the next one is checked.
            s.Do("click ModeUI/Trade");
            Assert.Contains("UI Root/MarketUI/Title: Carbon market", s.Look());
            Assert.DoesNotContain(map, s.Look());
            s.Do("click ModeUI/Card");
            Assert.DoesNotContain("MarketUI", s.Look());
            Assert.Contains("UI Root/CardUI/Title: Cards", s.Look());
            Assert.DoesNotContain(map, s.Look());
            s.Do("click ModeUI/Event");
            Assert.DoesNotContain("CardUI", s.Look());
            Assert.Contains("UI Root/EventUI", s.Look());
            Assert.DoesNotContain(map, s.Look());
            // Only Construct mode shows the map again and re-enables NextTurn.
            s.Do("click ModeUI/Construct");
            Assert.DoesNotContain("EventUI", s.Look());
            Assert.Contains("button UI Root/TurnUI/NextTurn\n", s.Look().Replace("\r", ""));
            Assert.Contains(map, s.Look());
        }
    }

    [Fact]
    public void PauseMenuResumesTogglesAndRestarts()
    {
        using (Session s = new Session().ToNewGame())
        {
            s.Do("click MenuButton");
            Assert.Contains("UI Root/MenuUI/Title: Paused", s.Look());
            // The pause menu disables NextTurn until Resume closes it.
            Assert.Contains("button UI Root/TurnUI/NextTurn (disabled)", s.Look());
            s.Do("click MenuUI/Resume");
            Assert.DoesNotContain("MenuUI", s.Look());
            Assert.Contains("button UI Root/TurnUI/NextTurn\n", s.Look().Replace("\r", ""));

            // Each toggle is clicked through a freshly opened menu, and each click writes "0" to
            // its stored volume.
            s.Do("click MenuButton", "click MenuUI/Music");
            Assert.Equal("0", Session.Setting("music_volume"));
            s.Do("click MenuButton", "click MenuUI/Sound");
            Assert.Equal("0", Session.Setting("sound_volume"));
            s.Do("click MenuButton", "click MenuUI/Restart");
            // Output is cut at the first game-scene line, so the main_menu line found must have
            // been logged after the game started, not at startup.
            Assert.Contains("[scene main_menu]", s.Output.Substring(s.Output.IndexOf("[scene rendering_scene]")));
        }
    }

    [Fact]
    public void PauseMenuSettingOpensTheVolumeSliders()
    {
        using (Session s = new Session())
        {
            // The volume is stored before the game scene starts, so the settings slider opens
            // showing 0.80.
            PlayerPrefs.SetFloat("music_volume", 0.8f);
            s.ToNewGame();
            s.Do("click MenuButton", "click MenuUI/Setting");
            string look = s.Look();
            Assert.DoesNotContain("MenuUI", look);
            Assert.Contains("bar    UI Root/SettingUI/MusicVolume: 0.80", look);
            // The music slider changes the playing music at once and stores "0.3"; the sound value
            // of 0.5 is checked later on a tile sound.
            s.Do("slide MusicVolume 0.3", "slide SoundVolume 0.5");
            Assert.Contains("sound  SoundManager/Music: music (volume 0.30)", s.Look());
            Assert.Equal("0.3", Session.Setting("music_volume"));

            s.Do("click SettingUI/Close");
            look = s.Look().Replace("\r", "");
            Assert.DoesNotContain("SettingUI", look);
            Assert.Contains("button UI Root/MenuButton\n", look);
            // NextTurn returns the look after the turn, so this also checks that closing the
            // settings panel lets play continue.
            Assert.Contains("UI Root/TurnUI/MonthNext: 2", s.NextTurn());
            // After the swipe and a one-second settle, tapping this tile plays tile_plain at the
            // 0.5 set on the sound slider.
            s.Do("swipe up", "wait 1", "tap Scene1/Middleground/Tile(Clone)#3");
            Assert.Contains("tile_plain (volume 0.50)", s.Look());
        }
    }

    [Fact]
    public void ContinueRestoresTheSavedGame()
    {
        using (Session s = new Session().ToNewGame())
        {
            s.NextTurn();
            // The whole money line is kept, so the restored game must show exactly the same
            // amount.
            string money = s.Look().Split('\n').First(l => l.StartsWith("label  UI Root/InfoUI/Money"));
            // Restart returns to the main menu, Continue loads the save, and the 6-second wait
            // covers the loading scene.
            s.Do("click MenuButton", "click MenuUI/Restart", "wait 1", "click Continue", "wait 6");
            string look = s.Look();
            Assert.Contains(money, look);
            Assert.Contains("2", look.Split('\n').First(l => l.StartsWith("label  UI Root/TurnUI/Month")));
            s.NextTurn();
            string save = File.ReadAllText(Path.Combine(s.DataPath, "Save", "game_save.xml"));
            // The continued game keeps counting from the save: one turn before the restart plus
            // one after gives 2.
            Assert.Contains("turn_count=\"2\"", save);
        }
    }

    [Theory]
    [InlineData("Game.m_money=-100000", "The city is bankrupt.")]
    [InlineData("Game.m_lowerPopulationThreshold=100000", "Everyone has left: the city is a ghost town.")]
    public void ALostGameEndsOnTheFailDialog(string setting, string text)
    {
        // Each override makes the first month end the game: money of -100000, or a minimum
        // population of 100000 that a new city does not have.
        using (Session s = new Session(1280, 720, setting).ToNewGame())
        {
            s.Do("click NextTurn", "click TurnUI/ConfirmUI/Confirm", "wait 3");
            Assert.Contains("label  UI Root/FailUI/Dialog/Info: " + text, s.Look());
            s.Do("click FailUI/Dialog/Confirm");
            // The last scene line logged must be main_menu, so confirming the fail dialog leaves
            // the game scene.
            Assert.EndsWith("[scene main_menu]", s.Output.Trim().Split('\n').Last(l => l.StartsWith("[scene")).Trim());
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AWonGameSavesTheMapAndARecordThenShowsTheScores(bool commaDecimals)
    {
        // The current culture is saved here and restored in the finally block, so the
        // comma-decimal case cannot leak into other tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (commaDecimals)
        {
            // A device whose locale writes one and a half as 1,5.
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
        }
        try
        {
            // With a maximum of one turn, the first confirmed month ends the term.
            using (Session s = new Session(1280, 720, "Game.m_maxTurnCount=1").ToNewGame())
            {
                s.Do("click NextTurn", "click TurnUI/ConfirmUI/Confirm", "wait 1");
                Assert.Contains("Your term is over, and the city thrived!", s.Look());
                s.Do("wait 4");
                // Position components are separated by commas, so the map file must write -1.5
                // with a point even when the culture writes it as -1,5; the 4-second wait gives
                // time for the map and record files to be written.
                Assert.Contains("position=\"-1.5,0,0\"", File.ReadAllText(Path.Combine(s.DataPath, "Record", "game_config_1.xml")));
                string record = File.ReadAllText(Path.Combine(s.DataPath, "game_record.xml"));
                Assert.Contains("player=\"Ann\"", record);
                Assert.Contains("city_level=\"1\"", record);
                Assert.Contains("UI Root/ScoreUI/ScoreView/Grid/Overall/Grade", s.Look());
                s.Do("click ScoreUI/Dialog/Confirm");
                // LastIndexOf starts the search at the most recent game-scene load, so the
                // main_menu line must come from confirming the score screen.
                Assert.Contains("[scene main_menu]", s.Output.Substring(s.Output.LastIndexOf("[scene rendering_scene]")));
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ViewModeShowsARecordReadOnly()
    {
        using (Session s = new Session(1280, 720, "Game.m_maxTurnCount=1").ToNewGame())
        {
            // Wins a one-month game, confirms the score screen, and then replays the first record
            // from the menu.
            s.Do("click NextTurn", "click TurnUI/ConfirmUI/Confirm", "wait 5", "click ScoreUI/Dialog/Confirm", "wait 1");
            s.Do("click Records", "click First", "wait 3");
            string look = s.Look();
            Assert.Contains("A city from your records.", look);
            // View mode hides the turn and pause controls, so a record cannot be played on.
            Assert.DoesNotContain("NextTurn", look);
            Assert.DoesNotContain("MenuButton", look);

            // DetailButton opens the score screen over the record, PictureButton hides it again,
            // and CloseButton leaves for the main menu.
            s.Do("click DetailButton");
            Assert.Contains("UI Root/ScoreUI/ScoreView/Grid/Overall/Grade", s.Look());
            s.Do("click PictureButton");
            Assert.DoesNotContain("ScoreUI", s.Look());
            s.Do("click CloseButton");
            Assert.Contains("[scene main_menu]", s.Output.Substring(s.Output.LastIndexOf("[scene rendering_scene]")));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ScenesScrollWithSwipes(bool normalMode)
    {
        // The true case sets scene mode Normal and a drag threshold of 10000; the false case keeps
        // the defaults. In both cases the same swipe must move the scene.
        string[] settings = normalMode
            ? new[] { "SceneManager.m_sceneMode=Normal", "TouchManager.m_touchDragThreshold=10000" }
            : new string[0];
        using (Session s = new Session(1280, 720, settings).ToNewGame())
        {
            // The scene's world position is compared before and after the swipe; any change
            // passes.
            Vector3 start = GameObject.Find("SceneManager/Scene1").transform.position;
            s.Do("swipe up", "wait 1");
            Assert.NotEqual(start, GameObject.Find("SceneManager/Scene1").transform.position);
        }
    }

    [Fact]
    public void TappingTheCityOpensItsLevelDialog()
    {
        using (Session s = new Session().ToNewGame())
        {
            // Tapping the city opens its level dialog, which shows "Small Town" in a new game, and
            // Confirm closes it.
            s.Do("tap City");
            Assert.Contains("Small Town", s.Look());
            s.Do("click CityInfoUI/Dialog/Confirm");
            Assert.DoesNotContain("Small Town", s.Look());
        }
    }
}
