using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Cards: the panel, the flip, the bonuses, and the events that unlock them.</summary>
public class CardTests
{
    /// <summary>A session whose card file already has the cards of these groups and ids (regular
    /// expressions) unlocked.</summary>
    static Session Seeded(string types, string ids, params string[] settings)
    {
        Session s = new Session(1280, 720, settings);
        string config = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "Config", "card_config.xml"));
        File.WriteAllText(Path.Combine(s.DataPath, "card_config.xml"),
            Regex.Replace(config, "(type=\"(" + types + ")\" id=\"(" + ids + ")\") enable=\"false\"", "$1 enable=\"true\""));
        return s;
    }

    static bool Enabled(Session s, string type, int id)
    {
        string path = Path.Combine(s.DataPath, "card_config.xml");
        return File.Exists(path) && File.ReadAllText(path).Contains("type=\"" + type + "\" id=\"" + id + "\" enable=\"true\"");
    }

    [Fact]
    public void ThePanelShowsAPageATabAndABadgeForEachNewCard()
    {
        // 9000 people make a town (level 2): three cards unlock at the month's end.
        using (Session s = new Session(1280, 720, "Game.m_population=9000").ToNewGame())
        {
            s.NextTurn();
            Assert.Contains("label  UI Root/ModeUI/Card/Badge: 3", s.Look());
            s.Do("click ModeUI/Card");
            string look = s.Look();
            Assert.Contains("PowerCardGrid/Card(Clone)/Picture: unknown", look);
            Assert.Contains("PowerCardGrid/Card(Clone)/Influence1/Value: ?", look);
            Assert.Contains("label  UI Root/CardUI/WaterCards/Badge: 1", look);
            Assert.DoesNotContain("WaterCardGrid", look);

            s.Do("click WaterCards");
            look = s.Look();
            Assert.DoesNotContain("PowerCardGrid", look);
            Assert.DoesNotContain("WaterCards/Badge", look);
            Assert.Contains("label  UI Root/CardUI/GarbageCards/Badge: 1", look);
            Assert.Contains("WaterCardGrid/Card(Clone)/Picture: Water_5", look);
            Assert.Contains("WaterCardGrid/Card(Clone)/Name: Rain Harvest", look);
            Assert.Contains("WaterCardGrid/Card(Clone)/Influence1/Value: 2", look);
            Assert.Contains("WaterCardGrid/Card(Clone)/New: new_card", look);
        }
    }

    [Fact]
    public void FlippingACardShowsItsBackAndTipThenTurnsItBack()
    {
        using (Session s = new Session().ToNewGame())
        {
            s.Do("click ModeUI/Card", "click Flip");
            string look = s.Look();
            Assert.Contains("PowerCardGrid/Card(Clone)/Back: card_back", look);
            Assert.Contains("PowerCardGrid/Card(Clone)/Description: Win a game and this card may be drawn.", look);
            s.Do("click Flip");
            Assert.DoesNotContain("Back: card_back", s.Look());
        }
    }

    /// <summary>One Power card; all nine (twice as much each); all 54 (three times as much each). The
    /// city of 5000 uses 5 power a month before the cut.</summary>
    [Theory]
    [InlineData("Power", "1", "0.6%", "0.3%", "0.0", "5.0")]
    [InlineData("Power", "\\d+", "10.3%", "4.9%", "0.4", "4.5")]
    [InlineData("\\w+", "\\d+", "34.7%", "36.8%", "11.2", "3.3")]
    public void UnlockedCardsCutCostsMoreWhenTheirGroupOrAllAreComplete(string types, string ids,
        string power, string carbon, string pollution, string used)
    {
        using (Session s = Seeded(types, ids).ToNewGame())
        {
            s.NextTurn();
            s.Do("click ModeUI/Card");
            string look = s.Look();
            Assert.Contains("label  UI Root/CardUI/PowerSaved: " + power, look);
            Assert.Contains("label  UI Root/CardUI/CarbonSaved: " + carbon, look);
            Assert.Contains("label  UI Root/CardUI/PollutionCut: " + pollution, look);
            s.Do("click ModeUI/Event");
            Assert.Contains("PowerBalance/Used: " + used, s.Look());
        }
    }

    [Fact]
    public void AWinUnlocksTheCardsOfItsScoresAndDrawsThreeOfTheOthers()
    {
        // The first month scores 100 for power and happiness, 0 for emissions (no settlement yet)
        // and an overall 63; the coal plant begun bars the no-coal card.
        using (Session s = new Session(1280, 720, "Game.m_maxTurnCount=2").ToNewGame())
        {
            s.Do("swipe up", "wait 1", "tap Scene1/Middleground/Tile(Clone)#3", "wait 1", "tap Button1",
                "click BuildUI/Dialog/ConfirmMoney", "wait 2");
            s.NextTurn();
            s.NextTurn();
            Assert.True(Enabled(s, "Power", 4));
            Assert.True(Enabled(s, "Environment", 8));
            Assert.True(Enabled(s, "Garbage", 9));
            Assert.False(Enabled(s, "Environment", 6));
            Assert.False(Enabled(s, "Office", 2));
            string config = File.ReadAllText(Path.Combine(s.DataPath, "card_config.xml"));
            Assert.Equal(6, Regex.Matches(config, "enable=\"true\"").Count);
        }
    }

    [Fact]
    public void TwoShortMonthsUnlockACardThatIsListedKeptAndNotUnlockedAgain()
    {
        // Three times the power a person uses: the coal plant can't keep up.
        string[] settings = { "Game.m_powerCostEachPerson=0.003" };
        using (Session s = new Session(1280, 720, settings).ToNewGame())
        {
            s.NextTurn();
            Assert.False(Enabled(s, "Power", 6));
            s.NextTurn();
            Assert.True(Enabled(s, "Power", 6));
            s.Do("click ModeUI/Event", "click NewsEvents");
            Assert.Contains("EventEntry(Clone): Two months short of power in a row: new card Power Saving Mode.", s.Look());

            s.Restart();
            s.ToNewGame();
            s.Do("click ModeUI/Card");
            Assert.Contains("PowerCardGrid/Card(Clone)/Picture: Power_6", s.Look());
            s.Do("click ModeUI/Construct");
            s.NextTurn();
            s.NextTurn();
            s.Do("click ModeUI/Event", "click NewsEvents");
            Assert.DoesNotContain("Power Saving Mode", s.Look());
        }
    }

    [Fact]
    public void FinishingAForestACleanupOrASkiResortUnlocksItsCardAndAFullGroupAnother()
    {
        // Every Environment card but the forest's is collected already. The city needs no power, so
        // that no power cut slows the work when the coal plant is pulled down.
        using (Session s = Seeded("Environment", "[2-9]|10", "Game.m_powerCostEachPerson=0").ToNewGame())
        {
            s.Do("swipe up", "wait 1",
                "tap Scene1/Middleground/Tile(Clone)#3", "wait 1", "tap Button3", "click ConfirmUI/Dialog/ConfirmMoney", "wait 2",
                "tap Scene1/Middleground/Tile(Clone)#1", "wait 1", "tap Button2", "click ConfirmUI/Dialog/Confirm", "wait 2",
                "tap Scene1/Middleground/Tile(Clone)#1", "wait 1", "tap Button1", "click ConfirmUI/Dialog/ConfirmMoney", "wait 2",
                "swipe up", "wait 1",
                "tap Scene2/Middleground/Tile(Clone)#2", "wait 1", "tap Button1", "drag BuildUI/ScrollView -2000 0",
                "click BuildUI/Dialog/ConfirmMoney", "wait 2");
            s.NextTurn();
            Assert.True(Enabled(s, "Garbage", 5));
            Assert.False(Enabled(s, "Environment", 1));
            s.NextTurn();
            Assert.True(Enabled(s, "Environment", 1));
            Assert.True(Enabled(s, "Power", 10));
            Assert.False(Enabled(s, "Traffic", 5));
            s.NextTurn();
            Assert.True(Enabled(s, "Traffic", 5));
        }
    }

    [Fact]
    public void MutingTheMusicOrSparingAllowanceUnlocksACardAtTheNextMonthsEnd()
    {
        // A settlement every month: the first, with allowance to spare, arms the card for the second.
        using (Session s = new Session(1280, 720, "CarbonManager.m_managerTurnCount=1").ToNewGame())
        {
            s.Do("click MenuButton", "click MenuUI/Music");
            s.NextTurn();
            Assert.True(Enabled(s, "Traffic", 8));
            Assert.False(Enabled(s, "Office", 3));
            s.NextTurn();
            Assert.True(Enabled(s, "Office", 3));
        }
    }
}
