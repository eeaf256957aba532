/*
 * Checks how the game starts: boot picks a logo scene by screen aspect, the logos play on a
 * timeline stepped with Player.Run, and the main menu opens. From the menu, the tests check its
 * buttons, its panels and the launch settings each button stores before the loading scene. Some
 * tests write a save or record file into DataPath, then Restart and return to the menu before
 * checking the buttons that depend on those files. Session.Setting reads the stored values that
 * these buttons write, such as game_mode, load_game, game_config and scene.
 */
using System.IO;
using Xunit;

/// <summary>The start: boot, logo, main menu and loading scenes.</summary>
public class MenuTests
{
    /// <summary>
    /// 1024x768 has an aspect of about 1.33 and gets the plain logo scene; 1280x720 has about 1.78
    /// and gets the wide one.
    /// </summary>
    [Theory]
    [InlineData(1024, 768, "[scene logo]")]
    [InlineData(1280, 720, "[scene logo_wide]")]
    public void BootLoadsTheSceneOfTheNearestAspect(int width, int height, string scene)
    {
        using (Session s = new Session(width, height))
        {
            // Player.Start begins at the boot scene directly rather than stopping at the menu, so
            // the scene choice shows in Output.
            s.Player.Start("boot");
            Assert.Contains(scene, s.Output);
        }
    }

    [Fact]
    public void LogosFadeInAndOutThenTheMenuComesUp()
    {
        using (Session s = new Session())
        {
            s.Player.Start("boot");
            Assert.Contains("sprite Logo: studio_logo", s.Look());
            // Timeline: at 1.5 seconds the first logo is fading, at 2.5 the game logo is up and
            // the menu is not, and at 4.5 the main menu has loaded.
            s.Player.Run(1.5f);
            Assert.Contains("(alpha", s.Look());
            s.Player.Run(1f);
            Assert.Contains("sprite Logo: game_logo", s.Look());
            Assert.DoesNotContain("[scene main_menu]", s.Output);
            s.Player.Run(2f);
            Assert.Contains("[scene main_menu]", s.Output);
            Assert.Contains("button UI Root/Menu/NewGame", s.Look());
        }
    }

    [Fact]
    public void NewGameWritesTheLaunchSettingsAndGoesThroughLoading()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // NewGame stores normal mode, no loading of a save, an empty config and
            // rendering_scene as the target, then opens the loading scene, which hands over to the
            // game within 3 seconds.
            s.Do("click NewGame");
            Assert.Equal("normal", Session.Setting("game_mode"));
            Assert.Equal("0", Session.Setting("load_game"));
            Assert.Equal("", Session.Setting("game_config"));
            Assert.Equal("rendering_scene", Session.Setting("scene"));
            Assert.Contains("[scene loading]", s.Output);
            s.Do("wait 3");
            Assert.Contains("[scene rendering_scene]", s.Output);
        }
    }

    [Fact]
    public void ContinueIsEnabledOnlyWithASaveAndLoadsIt()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // Without a save file Continue is disabled, and clicking it starts no loading.
            Assert.Contains("button UI Root/Menu/Continue (disabled)", s.Look());
            s.Do("click Continue");
            Assert.DoesNotContain("[scene loading]", s.Output);

            Directory.CreateDirectory(Path.Combine(s.DataPath, "Save"));
            // An empty game_save root element is enough to enable Continue once the menu starts
            // again.
            File.WriteAllText(Path.Combine(s.DataPath, "Save", "game_save.xml"), "<game_save/>");
            s.Restart();
            s.ToMainMenu();
            Assert.Contains("button UI Root/Menu/Continue\n", s.Look().Replace("\r", ""));
            s.Do("click Continue");
            // Continue stores load_game "1" where NewGame stores "0"; both target rendering_scene.
            Assert.Equal("1", Session.Setting("load_game"));
            Assert.Equal("rendering_scene", Session.Setting("scene"));
            Assert.Contains("[scene loading]", s.Output);
        }
    }

    [Fact]
    public void TutorialHidesTheMenuAndPagesThroughTheTopics()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // Opening the tutorial hides the menu buttons and the title until the panel is closed.
            s.Do("click Tutorial");
            string look = s.Look();
            Assert.DoesNotContain("UI Root/Menu/NewGame", look);
            Assert.DoesNotContain("UI Root/Title", look);
            Assert.Contains("Tap a tile to see what can be done with it.", look);
            Assert.Contains("button UI Root/TutorialUI/Previous (disabled)", look);

            // The first topic has two pages: Previous is disabled on the first page and Next on
            // the second.
            s.Do("click Next");
            look = s.Look();
            Assert.Contains("Build power plants", look);
            Assert.Contains("button UI Root/TutorialUI/Next (disabled)", look);
            s.Do("click Previous");
            Assert.Contains("Tap a tile", s.Look());

            // A topic tab jumps to that topic's text and picture.
            s.Do("click CarbonTab");
            Assert.Contains("Power use spends your carbon allowance.", s.Look());
            Assert.Contains("sprite UI Root/TutorialUI/Picture: tutorial_carbon_1", s.Look());

            s.Do("click TutorialUI/Close");
            look = s.Look();
            Assert.DoesNotContain("TutorialUI", look);
            Assert.Contains("button UI Root/Menu/NewGame\n", look.Replace("\r", ""));
            Assert.Contains("sprite UI Root/Title", look);
        }
    }

    /// <summary>
    /// Two records whose overall scores are 60 and 75; Third stays disabled because only two exist.
    /// First loads best.xml, the config of the record scored 75.
    /// </summary>
    const string TwoRecords = "<game_record>" +
        "<record player=\"Ann\" happiness=\"0.5\" power_product=\"10\" power_cost=\"8\" pollution=\"0.2\" city_level=\"2\" money=\"100\" overall_score=\"60\" population_score=\"20\" power_score=\"70\" pollution_score=\"80\" happiness_score=\"50\" emission_score=\"80\" config=\"low.xml\"/>" +
        "<record player=\"Bob\" happiness=\"0.7\" power_product=\"12\" power_cost=\"9\" pollution=\"0.1\" city_level=\"3\" money=\"200\" overall_score=\"75\" population_score=\"30\" power_score=\"90\" pollution_score=\"90\" happiness_score=\"70\" emission_score=\"95\" config=\"best.xml\"/>" +
        "</game_record>";

    [Fact]
    public void RecordsOfferTheBestAndReplayOneInViewMode()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // With no record file, Records is disabled.
            Assert.Contains("button UI Root/Menu/Records (disabled)", s.Look());

            File.WriteAllText(Path.Combine(s.DataPath, "game_record.xml"), TwoRecords);
            s.Restart();
            s.ToMainMenu();
            s.Do("click Records");
            string look = s.Look();
            Assert.Contains("button UI Root/RecordUI/First\n", look.Replace("\r", ""));
            Assert.Contains("button UI Root/RecordUI/Second\n", look.Replace("\r", ""));
            Assert.Contains("button UI Root/RecordUI/Third (disabled)", look);
            // While the record panel is open, NewGame is disabled; Cancel closes the panel and
            // enables it again.
            Assert.Contains("button UI Root/Menu/NewGame (disabled)", look);

            s.Do("click RecordUI/Cancel");
            Assert.DoesNotContain("RecordUI", s.Look());
            Assert.Contains("button UI Root/Menu/NewGame\n", s.Look().Replace("\r", ""));

            s.Do("click Records", "click First");
            // Replaying a record stores view mode, no save loading, and that record's config file
            // name.
            Assert.Equal("view", Session.Setting("game_mode"));
            Assert.Equal("0", Session.Setting("load_game"));
            Assert.Equal("best.xml", Session.Setting("game_config"));
            Assert.Contains("[scene loading]", s.Output);
        }
    }

    [Fact]
    public void MusicAndSoundTogglesAreKeptAcrossARestart()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // Each toggle stores "0" and switches its sprite to the off image.
            Assert.Contains("sprite UI Root/Menu/Music: music_on_btn", s.Look());
            s.Do("click Music", "click Sound");
            Assert.Equal("0", Session.Setting("music_volume"));
            Assert.Equal("0", Session.Setting("sound_volume"));
            Assert.Contains("sprite UI Root/Menu/Music: music_off_btn", s.Look());
            Assert.Contains("sprite UI Root/Menu/Sound: sound_off_btn", s.Look());

            // After a restart the menu reads the stored volumes again, so Music still shows off,
            // and one click stores "1".
            s.Restart();
            s.ToMainMenu();
            Assert.Contains("sprite UI Root/Menu/Music: music_off_btn", s.Look());
            s.Do("click Music");
            Assert.Equal("1", Session.Setting("music_volume"));
            Assert.Contains("sprite UI Root/Menu/Music: music_on_btn", s.Look());
        }
    }

    [Fact]
    public void SettingsSlidersWriteTheVolumesAndCloseReturns()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // The settings panel disables NewGame; with nothing stored, the music slider starts at
            // 1.00.
            s.Do("click Setting");
            Assert.Contains("button UI Root/Menu/NewGame (disabled)", s.Look());
            Assert.Contains("bar    UI Root/SettingUI/MusicVolume: 1.00", s.Look());
            s.Do("slide MusicVolume 0.25", "slide SoundVolume 0.5");
            // The slider values are stored in their shortest form, "0.25" and "0.5".
            Assert.Equal("0.25", Session.Setting("music_volume"));
            Assert.Equal("0.5", Session.Setting("sound_volume"));
            s.Do("click SettingUI/Close");
            Assert.DoesNotContain("SettingUI", s.Look());
            Assert.Contains("button UI Root/Menu/NewGame\n", s.Look().Replace("\r", ""));
        }
    }

    [Fact]
    public void LeaderboardLogsItsLine()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // Leaderboard is checked only by the line it writes to Output.
            s.Do("click Leaderboard");
            Assert.Contains("OnGameLeaderboard", s.Output);
        }
    }

    [Fact]
    public void LoadingBarAdvancesThenTheSceneIsActivated()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // The click goes through Player with no wait, so the loading scene is checked at once:
            // its bar is already past 0.00 and the game scene is not yet active, and 2 more
            // seconds activate it.
            s.Player.Do("click NewGame");
            string look = s.Look();
            Assert.Contains("bar    UI Root/ProgressBar: ", look);
            Assert.DoesNotContain("ProgressBar: 0.00", look);
            Assert.DoesNotContain("[scene rendering_scene]", s.Output);
            s.Player.Run(2f);
            Assert.Contains("[scene rendering_scene]", s.Output);
        }
    }
}
