/*
 * Plays games to their end and checks the scoring. The checks cover the scores kept in the save
 * each month, the grades and texts on the score screen, the record a win adds, the scene capture
 * PNG and sharing. File values are read with Attr from the save's game_score element or the record
 * file. Screen values are matched with Grade lines taken from Look. Most tests start from Won,
 * which returns a session left on the score screen of a finished two-month game. Each test wraps
 * that session in using so it is disposed.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

/// <summary>Scores, the score screen, records, the scene capture and sharing.</summary>
public class ScoreTests
{
    /// <summary>A new two-month game played to its win: the score screen is up.</summary>
    static Session Won()
    {
        // With a maximum of two turns, one NextTurn and one confirmed month finish the term.
        Session s = new Session(1280, 720, "Game.m_maxTurnCount=2").ToNewGame();
        s.NextTurn();
        // The last month is ended with explicit commands, followed by waits of 3 and then 5
        // seconds before the score screen is checked.
        s.Do("click NextTurn", "click TurnUI/ConfirmUI/Confirm", "wait 3");
        s.Do("wait 5");
        // This check fails inside the helper, so a test whose game did not reach the score screen
        // stops here.
        Assert.Contains("button UI Root/ScoreUI/Dialog/Confirm", s.Look());
        return s;
    }

    static string Look(Session s)
    {
        // Carriage returns are removed so that the "\n" at the end of Grade lines matches whatever
        // line ending the output uses.
        return s.Look().Replace("\r", "");
    }

    /// <summary>The attribute of the first element of that name in an XML file.</summary>
    static string Attr(string path, string element, string name)
    {
        // If no element has that tag, index 0 gives null and GetAttribute throws; a missing
        // attribute returns an empty string.
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        return ((XmlElement)doc.GetElementsByTagName(element)[0]).GetAttribute(name);
    }

    static string Grade(string panel, string score)
    {
        // The trailing "\n" makes the match cover the whole value, so "A / 92" cannot also match a
        // longer score.
        return "label  UI Root/ScoreUI/ScoreView/Grid/" + panel + "/Grade: " + score + "\n";
    }

    [Fact]
    public void ScoresAreSavedEachMonthAndAContinuedGameEndsWithThem()
    {
        // A three-month game: two scored months are played before the restart, and the third ends
        // the game.
        using (Session s = new Session(1280, 720, "Game.m_maxTurnCount=3").ToNewGame())
        {
            s.NextTurn();
            s.NextTurn();
            string save = Path.Combine(s.DataPath, "Save", "game_save.xml");
            // The score buffers hold one ';'-separated entry per scored month, so after two months
            // power_buffer has two entries.
            Assert.Equal(2, Attr(save, "game_score", "power_buffer").Split(';').Length);
            Assert.Equal("1;1", Attr(save, "game_score", "happiness_buffer"));
            string population = Attr(save, "game_score", "population_score");
            // Level 1 of 0..8000 people with 5000 people: 10 + 6.25.
            Assert.Equal("16", population);

            s.Restart();
            s.ToMainMenu();
            // Continue loads the two-month save, and the confirmed third month ends the game; the
            // 8-second wait covers loading the game and then the score screen.
            s.Do("click Continue", "wait 6", "click NextTurn", "click TurnUI/ConfirmUI/Confirm", "wait 8");
            // The game's last month is not scored: the screen shows the continued scores.
            Assert.Contains(Grade("Population", "D- / 16"), Look(s));
            // Happiness values of 1 in both months give a grade of A+ / 100.
            Assert.Contains(Grade("Happiness", "A+ / 100"), Look(s));
        }
    }

    [Fact]
    public void TheScoreScreenCentresEachPanelWithItsGradeTextAndConfirmLeaves()
    {
        using (Session s = Won())
        {
            string look = Look(s);
            // Each of the six panels must show a letter A to D, an optional + or -, a slash and a
            // number.
            foreach (string panel in new[] { "Overall", "Population", "Power", "Pollution", "Happiness", "Emission" })
            {
                Assert.Matches("Grid/" + panel + "/Grade: [A-D][+-]? / \\d+\n", look);
            }
            // The first panel shows only the Next arrow.
            Assert.Contains("sprite UI Root/ScoreUI/Next: arrow_right", look);
            Assert.DoesNotContain("ScoreUI/Previous", look);
            Assert.Contains("sprite UI Root/ScoreUI/ScoreView/Grid/Population/GradeIcon: grade_d_minus", look);

            // A 400-unit drag left moves to the next panel, which changes the dialog text and
            // indicator and adds Previous.
            s.Do("drag ScoreUI/ScoreView -400 0");
            look = Look(s);
            Assert.Contains("Dialog/Info: The city hardly grew.", look);
            Assert.Contains("sprite UI Root/ScoreUI/Dialog/Indicator: event_man", look);
            Assert.Contains("ScoreUI/Previous", look);

            // A drag far past the end stops on the last panel, where the Next arrow is gone.
            s.Do("drag ScoreUI/ScoreView -2000 0");
            look = Look(s);
            Assert.Contains("Dialog/Info: The city was nearly always over its carbon allowance.", look);
            Assert.DoesNotContain("ScoreUI/Next", look);

            s.Do("click ScoreUI/Dialog/Confirm");
            Assert.Contains("[scene main_menu]", s.Output);
        }
    }

    [Fact]
    public void AWinAddsARecordThatTheMenuReplaysInViewModeWithItsScores()
    {
        using (Session s = Won())
        {
            // The overall grade and score are kept so they can be compared with the record and,
            // later, with the replayed score screen.
            string overall = Regex.Match(Look(s), "Grid/Overall/Grade: (\\S+ / \\d+)").Groups[1].Value;
            string records = Path.Combine(s.DataPath, "game_record.xml");
            Assert.Equal("Ann", Attr(records, "record", "player"));
            Assert.EndsWith(" / " + Attr(records, "record", "overall_score"), overall);
            Assert.Equal("16", Attr(records, "record", "population_score"));
            string config = Attr(records, "record", "config");
            // The record's config attribute is the path of a file the win wrote, and a replay
            // loads that same path.
            Assert.True(File.Exists(config), config);

            s.Do("click ScoreUI/Dialog/Confirm", "wait 2", "click Records");
            Assert.Contains("button UI Root/RecordUI/First\n", Look(s));
            // A single record enables only First.
            Assert.Contains("button UI Root/RecordUI/Second (disabled)", Look(s));
            s.Do("click First", "wait 4");
            Assert.Equal(config, Session.Setting("game_config"));
            Assert.Contains("Info: A city from your records.", Look(s));
            Assert.DoesNotContain("TurnUI/NextTurn", Look(s));

            s.Do("click DetailButton");
            string look = Look(s);
            Assert.Contains(Grade("Overall", overall), look);
            Assert.Contains(Grade("Population", "D- / 16"), look);
            Assert.DoesNotContain("ScoreUI/Dialog/Confirm", look);
            // While scores are shown in view mode there is no Confirm, and CloseButton is disabled
            // until PictureButton hides them.
            Assert.Contains("button UI Root/CloseButton (disabled)", look);

            s.Do("click PictureButton");
            Assert.DoesNotContain("ScoreUI", Look(s));
            s.Do("click CloseButton");
            Assert.EndsWith("[scene main_menu]\n", s.Output.Replace("\r", ""));
        }
    }

    [Fact]
    public void GradesChangeAtTheirBoundariesOnTheDetailScores()
    {
        using (Session s = new Session().ToMainMenu())
        {
            // The scores sit on either side of grade boundaries: 92 gives A and 91 gives A-, 20
            // gives D and 19 gives D-, 60 gives B-, and 100 gives A+.
            File.WriteAllText(Path.Combine(s.DataPath, "game_record.xml"), "<game_record>" +
                "<record player=\"Cy\" happiness=\"1\" power_product=\"5\" power_cost=\"4\" pollution=\"0\" city_level=\"1\" money=\"10\"" +
                " overall_score=\"100\" population_score=\"92\" power_score=\"91\" pollution_score=\"60\" happiness_score=\"20\"" +
                " emission_score=\"19\" config=\"\"/></game_record>");
            s.Restart();
            s.ToMainMenu();
            s.Do("click Records", "click First", "wait 4", "click DetailButton");
            string look = Look(s);
            Assert.Contains(Grade("Overall", "A+ / 100"), look);
            Assert.Contains(Grade("Population", "A / 92"), look);
            Assert.Contains(Grade("Power", "A- / 91"), look);
            Assert.Contains(Grade("Pollution", "B- / 60"), look);
            Assert.Contains(Grade("Happiness", "D / 20"), look);
            Assert.Contains(Grade("Emission", "D- / 19"), look);
            Assert.Contains("sprite UI Root/ScoreUI/ScoreView/Grid/Overall/GradeIcon: grade_a_plus", look);
            // An overall score of 100 selects the top dialog text and the A+ icon.
            Assert.Contains("Dialog/Info: An outstanding term: the city is a model for the world.", look);
        }
    }

    [Theory]
    [InlineData("1", "100")]
    [InlineData("10", "0")]
    public void EmissionScoresTheSettlementsEndedWithinTheAllowance(string carbonPerPower, string score)
    {
        // A factor of 1 carbon per unit of power keeps the city within its allowance and scores
        // 100; a factor of 10 scores 0.
        using (Session s = new Session(1280, 720, "CarbonManager.m_powerToCarbonFactor=" + carbonPerPower).ToNewGame())
        {
            for (int i = 0; i < 4; i++)
            {
                s.NextTurn();
            }
            string save = Path.Combine(s.DataPath, "Save", "game_save.xml");
            // After four months the emission buffer holds a single value.
            Assert.Single(Attr(save, "game_score", "emission_buffer").Split(';'));
            Assert.Equal(score, Attr(save, "game_score", "emission_score"));
        }
    }

    [Fact]
    public void AWinCapturesTheSceneAsABlankPictureOfTheCaptureCameraSize()
    {
        using (Session s = Won())
        {
            // A PNG starts with a signature whose bytes 1 to 3 spell "PNG", and its IHDR header
            // stores width and height as big-endian 32-bit values at bytes 16 and 20. Only the low
            // two bytes of each are read: 2 * 256 + 128 = 640 and 2 * 256 + 28 = 540.
            byte[] png = File.ReadAllBytes(Path.Combine(s.DataPath, "SceneCapture", "SceneCapture.png"));
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
            Assert.Equal(640, png[18] * 256 + png[19]);
            Assert.Equal(540, png[22] * 256 + png[23]);
        }
    }

    [Fact]
    public void ShareSendsTheOverallScoreAndTheCaptureThenTheScoreScreenReturns()
    {
        using (Session s = Won())
        {
            string overall = Regex.Match(Look(s), "Grid/Overall/Grade: \\S+ / (\\d+)").Groups[1].Value;
            // Sharing hides the score screen and shows a message; 2 seconds later the message is
            // gone and the score screen is back.
            s.Do("click ShareButton");
            Assert.Contains("Info: Your score was shared.", Look(s));
            Assert.DoesNotContain("ScoreUI", Look(s));
            s.Do("wait 2");
            Assert.DoesNotContain("Your score was shared.", Look(s));
            Assert.Contains("button UI Root/ShareButton", Look(s));

            // One line is written per share, so after two shares the second line holds the overall
            // score and ends with the capture path.
            s.Do("click ShareButton", "wait 2");
            string[] posts = File.ReadAllLines(Path.Combine(s.DataPath, "shared_posts.txt"));
            Assert.Equal(2, posts.Length);
            Assert.Contains("My city scored " + overall + " out of 100 in the City Energy Game!", posts[1]);
            Assert.EndsWith("/SceneCapture/SceneCapture.png", posts[1]);
        }
    }

    [Fact]
    public void ShareFailsWithoutTheCaptureAndTheScoreScreenReturns()
    {
        using (Session s = Won())
        {
            // With the capture deleted, sharing reports a failure, the score screen returns, and
            // no posts file is written.
            File.Delete(Path.Combine(s.DataPath, "SceneCapture", "SceneCapture.png"));
            s.Do("click ShareButton");
            Assert.Contains("Info: Sharing failed.", Look(s));
            s.Do("wait 2");
            Assert.Contains("button UI Root/ScoreUI/Dialog/Confirm", Look(s));
            Assert.False(File.Exists(Path.Combine(s.DataPath, "shared_posts.txt")));
        }
    }
}
