/*
 * Checks the game's events by starting new games whose settings force an event's chance or
 * threshold. The tests then advance months and read the event panel, the labels and the save file.
 * Tab opens the panel on one tab, grabs the screen and returns to construction mode, so it can be
 * called between NextTurn calls. Text pulls one label's value out of such a screen. Build places a
 * building by scrolling the build menu a fixed distance per card, and Continue reloads through the
 * menu, so counters and streaks are checked across a save.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The game events: news, calendar, effects, shocks, notices and tips, the event panel
/// and its statistics, and their saved state.</summary>
public class EventTests
{
    /// <summary>The screen with the event panel open on a tab (AllEvents, MarketEvents,
    /// EnvironmentEvents or NewsEvents); the panel is closed again after.</summary>
    static string Tab(Session s, string tab)
    {
        // The screen is grabbed while the tab is shown; switching to construction afterwards
        // closes the panel again.
        s.Do("click ModeUI/Event", "click " + tab);
        string look = s.Look();
        s.Do("click ModeUI/Construct");
        return look;
    }

    /// <summary>The text of the label whose path under the UI Root ends with path.</summary>
    static string Text(string look, string path)
    {
        // Takes the first matching label, so First throws, failing the test, when there is none.
        // For example, "label  UI Root/InfoUI/Money: 3400" with the path InfoUI/Money gives
        // "3400".
        string line = look.Replace("\r", "").Split('\n').First(l => l.StartsWith("label  UI Root/") && l.Contains(path + ": "));
        return line.Substring(line.IndexOf(path + ": ") + path.Length + 2);
    }

    /// <summary>Builds on the first empty plain the card-th kind of its build menu (3 a wind farm,
    /// 4 a paper mill, 6 an amusement park, 7 a stadium).</summary>
    static void Build(Session s, int card)
    {
        // Scrolls 400 per card: card 4 drags -1600, card 7 drags -2800.
        s.Do("tap Tile(Clone)#3", "tap Button1", "drag BuildUI/ScrollView " + (-400 * card) + " 0", "click BuildUI/Dialog/ConfirmMoney");
    }

    static string Save(Session s)
    {
        return File.ReadAllText(Path.Combine(s.DataPath, "Save", "game_save.xml"));
    }

    static void Continue(Session s)
    {
        // Restarting and then choosing Continue reloads the saved game; the waits let both screens
        // settle.
        s.Do("click MenuButton", "click MenuUI/Restart", "wait 1", "click Continue", "wait 6");
    }

    [Fact]
    public void NewsAtAMonthsStartApplyWhereTheirBuildingStands()
    {
        using (Session s = new Session(1280, 720, "EstateBoom.m_possibility=1", "IndustrialSewage.m_possibility=1").ToNewGame())
        {
            // The paper mill goes up before the first month, so the sewage news has a building to
            // apply to.
            Build(s, 4);
            s.NextTurn();
            Assert.Contains("A property boom filled the city's coffers.", Tab(s, "MarketEvents"));
            // 3000, less the mill, plus the boom's 500 and a month's income (200 to 300); perhaps
            // also a foreign trade's 300.
            Assert.InRange(float.Parse(Text(s.Look(), "InfoUI/Money")), 3000 - 400 + 500 + 200, 3000 - 400 + 500 + 300 + 300);
            // The sewage news is absent at the first month's end and present at the second.
            Assert.DoesNotContain("paper mill", Tab(s, "EnvironmentEvents"));
            s.NextTurn();
            Assert.Contains("The paper mill let dirty water into the river", Tab(s, "EnvironmentEvents"));
        }
    }

    [Fact]
    public void CalendarEventsComeInTheirMonth()
    {
        using (Session s = new Session(1280, 720, "StrawberryFestival.m_possibility=1").ToNewGame())
        {
            s.NextTurn();
            // Each string joins two tabs, so a festival line or the tourism label is found in
            // either.
            string february = Tab(s, "NewsEvents") + Tab(s, "AllEvents");
            Assert.DoesNotContain("strawberry", february);
            s.NextTurn();
            string march = Tab(s, "NewsEvents") + Tab(s, "AllEvents");
            Assert.Contains("The strawberry festival brings visitors to the city.", march);
            float tourism = float.Parse(Text(february, "Population/Tourism"));
            // March tourism must be 1.5 times February's, with 0.1% slack either way.
            Assert.InRange(float.Parse(Text(march, "Population/Tourism")), tourism * 1.499f, tourism * 1.501f);
        }
    }

    [Fact]
    public void AnAmusementParkCheersTheCityForThreeMonthsAcrossASave()
    {
        using (Session s = new Session().ToNewGame())
        {
            Build(s, 6);
            s.NextTurn();
            s.NextTurn();
            s.NextTurn();
            Assert.Contains("The amusement park opened: people are happier for a few months.", Tab(s, "NewsEvents"));
            // After three months the counter stands at 2. It drops by one each month after the
            // reload, reaching 0.
            Assert.Contains("<DisneyAmusementPark current_effect_round_count=\"2\" />", Save(s));
            Continue(s);
            s.NextTurn();
            Assert.Contains("<DisneyAmusementPark current_effect_round_count=\"1\" />", Save(s));
            s.NextTurn();
            Assert.Contains("<DisneyAmusementPark current_effect_round_count=\"0\" />", Save(s));
        }
    }

    [Theory]
    [InlineData("HappiestCity", "m_happinessThreshold=-1", "Voted the happiest city in the country: ", 7999, 0.3f)]
    [InlineData("DepressedCity", "m_happinessThreshold=2", "People have been unhappy here for months: ", 500, 0.2f)]
    public void PopulationShocksAfterThreeMonthsKeepTheCityInItsLevel(string name, string condition, string text, int bound, float factor)
    {
        using (Session s = new Session(1280, 720, name + ".m_possibility=1", name + "." + condition).ToNewGame())
        {
            s.NextTurn();
            s.NextTurn();
            Assert.DoesNotContain(text, Tab(s, "NewsEvents"));
            int before = int.Parse(Text(Tab(s, "AllEvents"), "Population/People"));
            s.NextTurn();
            string news = Tab(s, "NewsEvents");
            Assert.Contains(text, news);
            // The number moved is the first word after the announcement text.
            int moved = int.Parse(news.Substring(news.IndexOf(text) + text.Length).Split(' ')[0]);
            // The gap to the next level's start or to the first level's floor; a drop is taken
            // after the month's own growth (under 1%).
            float gap = System.Math.Abs(bound - before);
            // For example, with 7000 people before and the bound 7999, the gap is 999, and factor
            // 0.3 allows 299 up to about 306.
            Assert.InRange(moved, (int)(gap * factor), gap * factor * 1.02f + 1);
            // Either shock leaves the city at level 1.
            Assert.Equal("1", Text(s.Look(), "InfoUI/Level"));
        }
    }

    [Theory]
    [InlineData("ConstructionNoiseComplain", "m_happinessThreshold=2", "Residents complain about the building noise: work under way takes longer.",
        "target_type=\"Stadium\" left_round_count=\"6\"")]
    [InlineData("StadiumInBuild", "m_cityLevelThreshold=1", "The town was picked to host a big game: the stadium is finished early.",
        "build_type=\"Stadium\"")]
    public void WorkUnderWayIsSlowedOrAStadiumFinishedEarly(string name, string condition, string text, string saved)
    {
        using (Session s = new Session(1280, 720, name + ".m_possibility=1", name + "." + condition).ToNewGame())
        {
            // Card 7 is the stadium, so the work under way is the stadium's.
            Build(s, 7);
            s.NextTurn();
            Assert.Contains(text, Tab(s, "NewsEvents"));
            // The save shows either six months left on the stadium's work or a finished stadium.
            Assert.Contains(saved, Save(s));
        }
    }

    [Fact]
    public void TourismUnlocksTheTouristParkOnceAndTheBuildMenuOffersIt()
    {
        // A tourism threshold of 0 lets the park unlock at the first month's end.
        using (Session s = new Session(1280, 720, "BuildTouristPark.m_tourismThreshold=0").ToNewGame())
        {
            s.NextTurn();
            Assert.Contains("Visitors are coming: you can now build a Tourist Park.", Tab(s, "NewsEvents"));
            Assert.Contains("<enabled_build_type type=\"TouristPark\" />", Save(s));
            // The build menu on an empty plain now lists the park.
            s.Do("tap Tile(Clone)#3", "tap Button1");
            Assert.Contains("BuildInfo(Clone)/Name: Tourist Park", s.Look());
            s.Do("click BuildUI/Dialog/Cancel");
            Continue(s);
            s.NextTurn();
            // After the reload the unlock is not announced again.
            Assert.DoesNotContain("Tourist Park", Tab(s, "NewsEvents"));
        }
    }

    [Fact]
    public void ALevelChangeIsAnnouncedWithATipAndALowPriceOnceInAWhile()
    {
        // 7990 people reach Town within a month, and a low-price threshold of 100 makes the price
        // notice fire in that month.
        using (Session s = new Session(1280, 720, "Game.m_population=7990", "LowPriceRemind.m_lowPriceThreshold=100").ToNewGame())
        {
            Assert.Contains("Your city has grown: it is now a Town.", s.NextTurn());
            Assert.Contains("The city grew from Small Town to Town.", Tab(s, "NewsEvents"));
            Assert.Contains("Carbon allowances are cheap this month", Tab(s, "MarketEvents"));
            // Neither the growth tip nor the price notice comes back in the next month.
            Assert.DoesNotContain("Your city has grown", s.NextTurn());
            Assert.DoesNotContain("Carbon allowances are cheap this month", Tab(s, "MarketEvents"));
        }
    }

    [Fact]
    public void ProspectingAndAFinishedBuildingAreAnnounced()
    {
        using (Session s = new Session(1280, 720, "AutoProspect.m_possibility=1").ToNewGame())
        {
            Build(s, 3);
            s.NextTurn();
            Assert.Contains("Surveyors found coal or gas under your land.", Tab(s, "NewsEvents"));
            // The save records the tile as prospected, with coal.
            Assert.Contains("has_prospected=\"True\" should_cleanup=\"False\" resource_type=\"Coal\"", Save(s));
            s.NextTurn();
            Assert.Contains("The Wind Farm is finished.", Tab(s, "NewsEvents"));
        }
    }

    [Fact]
    public void ThePanelCountsTheMonthsEventsByTabAndShowsTheCitysStatistics()
    {
        using (Session s = new Session(1280, 720, "EstateBoom.m_possibility=1", "ForeignTradeRecovery.m_possibility=1",
            "LowPriceRemind.m_lowPriceThreshold=0").ToNewGame())
        {
            s.NextTurn();
            int total = int.Parse(Text(s.Look(), "ModeUI/Event/Badge"));
            s.Do("click ModeUI/Event");
            string look = s.Look();
            Assert.DoesNotContain("ModeUI/Event/Badge", look);
            Assert.Equal("2", Text(look, "MarketEvents/Badge"));
            // A tab with no badge counts as zero. The three tabs must add up to the mode button's
            // total.
            Assert.Equal(total, new[] { "MarketEvents", "EnvironmentEvents", "NewsEvents" }
                .Sum(tab => look.Contains(tab + "/Badge: ") ? int.Parse(Text(look, tab + "/Badge")) : 0));
            float people = float.Parse(Text(look, "Population/People"));
            // People as a percentage of 8000 to one decimal: 5000 gives "62.5%".
            Assert.Equal((people / 8000f * 100f).ToString("F1") + "%", Text(look, "Population/Value"));

            s.Do("click MarketEvents");
            look = s.Look();
            Assert.DoesNotContain("MarketEvents/Badge", look);
            // Two market entries. Only the next arrow shows on the first page, and dragging 800
            // left swaps it for the previous arrow.
            Assert.Equal(2, look.Split('\n').Count(l => l.Contains("MarketEventGrid/EventEntry(Clone)")));
            Assert.Contains("MarketArrows/NextEvent", look);
            Assert.DoesNotContain("MarketArrows/PreviousEvent", look);
            s.Do("drag MarketEventView -800 0");
            Assert.Contains("MarketArrows/PreviousEvent", s.Look());
            Assert.DoesNotContain("MarketArrows/NextEvent", s.Look());
        }
    }

    [Fact]
    public void AWinFiresThreeOfTheRequestedCardEventsAtRandom()
    {
        // The card events that ask to be drawn at a win; each unlocks the card of its name.
        string[] requested =
        {
            "Environment 5", "Environment 7", "Environment 9", "Environment 10", "Garbage 2", "Garbage 3",
            "Garbage 4", "Garbage 10", "Office 4", "Office 5", "Office 8", "Office 9", "Power 1", "Power 3",
            "Power 5", "Power 9", "Traffic 2", "Traffic 4", "Traffic 6", "Traffic 10", "Water 1", "Water 6",
            "Water 8", "Water 9",
        };
        using (Session s = new Session(1280, 720, "Game.m_maxTurnCount=1").ToNewGame())
        {
            // With one month allowed, this turn ends the game. Exactly three of the 24 requested
            // card events must have unlocked their cards.
            s.Do("click NextTurn", "click TurnUI/ConfirmUI/Confirm", "wait 5");
            string cards = File.ReadAllText(Path.Combine(s.DataPath, "card_config.xml"));
            Assert.Equal(3, requested.Count(card => cards.Contains(
                "type=\"" + card.Split(' ')[0] + "\" id=\"" + card.Split(' ')[1] + "\" enable=\"true\"")));
        }
        // With every request drawn, a win scoring 0 brings the cards of any win but none that asks
        // for an overall score.
        using (Session s = new Session(1280, 720, "Game.m_maxTurnCount=1", "EventManager.m_requestTriggerEventCountThreshold=100").ToNewGame())
        {
            // A draw count of 100 makes every request eligible.
            s.Do("click NextTurn", "click TurnUI/ConfirmUI/Confirm", "wait 5");
            string cards = File.ReadAllText(Path.Combine(s.DataPath, "card_config.xml"));
            Assert.Contains("type=\"Garbage\" id=\"4\" enable=\"true\"", cards);
            Assert.Contains("type=\"Garbage\" id=\"10\" enable=\"false\"", cards);
        }
    }

    [Fact]
    public void IndustryAtItsThresholdRaisesThePowerCostOnceAMonth()
    {
        using (Session s = new Session(1280, 720, "IndustrialElectricityConsumption.m_possibility=1",
            "IndustrialElectricityConsumption.m_industrialCountThreshold=1").ToNewGame())
        {
            Build(s, 4);
            // The same -1600 scroll as card 4, so this is a second paper mill.
            s.Do("tap Tile(Clone)#2", "tap Button1", "drag BuildUI/ScrollView -1600 0", "click BuildUI/Dialog/ConfirmMoney");
            s.NextTurn();
            s.NextTurn();
            string market = Tab(s, "MarketEvents");
            // Split gives one more piece than there are matches, so Length - 1 counts the notice
            // in the tab.
            Assert.Equal(1, market.Split("Industry is working flat out").Length - 1);
        }
    }

    [Fact]
    public void StreaksAndTheMonthsEventsContinueFromASave()
    {
        using (Session s = new Session(1280, 720, "HappiestCity.m_possibility=1", "HappiestCity.m_happinessThreshold=-1",
            "EstateBoom.m_possibility=1").ToNewGame())
        {
            s.NextTurn();
            s.NextTurn();
            // After two months the streak counter in the save is 2.
            Assert.Contains("<HappiestCity current_round_count=\"2\" />", Save(s));
            Continue(s);
            // After the reload the month's boom is still listed, and a third month completes the
            // streak.
            Assert.Contains("A property boom filled the city's coffers.", Tab(s, "MarketEvents"));
            s.NextTurn();
            Assert.Contains("Voted the happiest city in the country", Tab(s, "NewsEvents"));
        }
    }
}
