/*
 * Builds every game event that is not a card unlock, plus the month-change tips. GameEvents makes
 * the "Events" parent and calls AddEvent or Tip once per class. Both helpers put a child named
 * after the class under that parent, add the class as a component and pass the remaining
 * name/value pairs to SetAll. AddEvent also sets the event type that files the event under a panel
 * tab, the trigger type and the raw description; Tip sets only the description. GameManagers calls
 * GameEvents after Sounds and before CardEvents.
 */
using UnityEngine;
using static Inspector;

static partial class Scenes
{
    /// <summary>The game events that are not card unlocks: one GameObject each under "Events", named
    /// after its class (the name is its save key). Pollution and happiness are fractions (0 to 1);
    /// a factor of 0.5 adds half to this month's value. The thresholds fit the scene's four
    /// population levels and a term of 12 months that starts clean and happy.</summary>
    static void GameEvents()
    {
        // Each child's name is its save key, so a class added twice here would give two children
        // with one key.
        GameObject events = Go("Events");
        // These are short local names for the two trigger types used below. Once covers the
        // building unlocks and the nuclear notice; Always (the Infinite value) covers everything
        // that can recur.
        const EventTriggerType Once = EventTriggerType.Once;
        const EventTriggerType Always = EventTriggerType.Infinite;

        // News at the start of a month: a building or a condition, then a roll.
        AddEvent<AbandonedCoalMinePollution>(events, EventType.Environment, Always,
            "Rain washed coal dust out of the abandoned mine: pollution is up this month.",
            "m_possibility", 0.5f, "m_pollutionIncreaseFactor", 0.5f);
        // With pollution at 0.4, a factor of 0.3 adds 0.12 for 0.52 this month. The 0.3 chance
        // makes the event come up in about three eligible months of ten.
        AddEvent<IndustrialSewage>(events, EventType.Environment, Always,
            "The paper mill let dirty water into the river: pollution is up this month.",
            "m_possibility", 0.3f, "m_pollutionIncreaseFactor", 0.3f);
        // OilLeakage is the rarest of the three pollution news events (0.2), but its factor is as
        // strong as the mine's 0.5.
        AddEvent<OilLeakage>(events, EventType.Environment, Always,
            "Oil leaked from the gas platform into the sea: pollution is up this month.",
            "m_possibility", 0.2f, "m_pollutionIncreaseFactor", 0.5f);
        AddEvent<SnowboardTour>(events, EventType.News, Always,
            "A snowboard tour came to the ski resort: people are happier this month.",
            "m_possibility", 0.3f, "m_happinessIncreaseFactor", 0.1f);
        // BeOnTV is the only one in this group that reads a happiness mark (0.8) on top of its 0.3
        // roll.
        AddEvent<BeOnTV>(events, EventType.News, Always,
            "The city was on national TV: people are happier this month.",
            "m_happinessThreshold", 0.8f, "m_possibility", 0.3f, "m_happinessIncreaseFactor", 0.1f);
        // The money events add a fixed sum rather than a factor: 500 here and 300 for the trade
        // recovery, each on a 0.1 chance.
        AddEvent<EstateBoom>(events, EventType.Market, Always,
            "A property boom filled the city's coffers.",
            "m_possibility", 0.1f, "m_money", 500f);
        AddEvent<ForeignTradeRecovery>(events, EventType.Market, Always,
            "Money owed from foreign trade came back to the city.",
            "m_possibility", 0.1f, "m_money", 300f);
        // The five build types are passed as one object array, with the count threshold of 2 and
        // the 0.2 power-cost factor beside them.
        AddEvent<IndustrialElectricityConsumption>(events, EventType.Market, Always,
            "Industry is working flat out: the city uses more power this month.",
            "m_industrialTypes", new object[]
            {
                OperationObjectBuildType.CoalMine, OperationObjectBuildType.GasWell, OperationObjectBuildType.GasPlatform,
                OperationObjectBuildType.PaperMill, OperationObjectBuildType.CoGenPaperMill,
            },
            "m_industrialCountThreshold", 2, "m_possibility", 0.3f, "m_powerCostFactor", 0.2f);
        // AutoProspect sets only its chance; every other field is left to its class.
        AddEvent<AutoProspect>(events, EventType.News, Always,
            "Surveyors found coal or gas under your land.",
            "m_possibility", 0.2f);

        // The calendar: each looks at the month being entered.
        AddEvent<HappyNewYear>(events, EventType.News, Always,
            "Happy New Year! People are happier this month.",
            "m_happinessIncreaseFactor", 0.1f);
        // The two festivals share a 0.5 chance and a 0.5 tourism factor. FilmShooting and FreeZone
        // use a weaker 0.3 for both.
        AddEvent<StrawberryFestival>(events, EventType.News, Always,
            "The strawberry festival brings visitors to the city.",
            "m_possibility", 0.5f, "m_tourismIncreaseFactor", 0.5f);
        // DustWeather and HazeWeather set a pollution mark instead of a chance (0.2 and 0.3), each
        // with a factor equal to its mark.
        AddEvent<DustWeather>(events, EventType.Environment, Always,
            "Dust storms blow in from the dry land: pollution is up this month.",
            "m_pollutionThreshold", 0.2f, "m_pollutionIncreaseFactor", 0.2f);
        AddEvent<BeerFestival>(events, EventType.News, Always,
            "The beer festival brings visitors to the city.",
            "m_possibility", 0.5f, "m_tourismIncreaseFactor", 0.5f);
        AddEvent<FilmShooting>(events, EventType.News, Always,
            "A film is being shot in the city: more visitors come this month.",
            "m_possibility", 0.3f, "m_tourismIncreaseFactor", 0.3f);
        // A power-cost factor of 0.2 turns a month that would need 100 into one that needs 120.
        AddEvent<Double11Shopping>(events, EventType.Market, Always,
            "The big November shopping day: shops and warehouses use more power this month.",
            "m_possibility", 0.5f, "m_powerCostFactor", 0.2f);
        AddEvent<HazeWeather>(events, EventType.Environment, Always,
            "Winter haze hangs over the city: pollution is up this month.",
            "m_pollutionThreshold", 0.3f, "m_pollutionIncreaseFactor", 0.3f);
        AddEvent<FreeZone>(events, EventType.Market, Always,
            "The city opened a free trade zone: more visitors come this month.",
            "m_possibility", 0.3f, "m_tourismIncreaseFactor", 0.3f);

        // Effects that last three months; each waits again when its effect is over.
        AddEvent<HotSummer>(events, EventType.Environment, Always,
            "A hot summer is coming: air conditioning will use more power for a few months.",
            "m_possibility", 0.5f, "m_powerCostFactor", 0.2f, "m_effectRoundCount", 3);
        // DrySeason is the only one that names the build types it hits. A decrease factor of 0.5
        // takes 100 down to 50 for each of the 3 months.
        AddEvent<DrySeason>(events, EventType.Environment, Always,
            "A dry season: hydro plants and biogas farms make less power for a while.",
            "m_possibility", 0.5f,
            "m_effectBuildTypes", new object[] { OperationObjectBuildType.HydroPlant, OperationObjectBuildType.CoGenFarmland },
            "m_powerDecreaseFactor", 0.5f, "m_effectRoundCount", 3);
        // The amusement park sets no chance, only its 0.1 happiness factor and the same 3-month
        // length as the others.
        AddEvent<DisneyAmusementPark>(events, EventType.News, Always,
            "The amusement park opened: people are happier for a few months.",
            "m_happinessIncreaseFactor", 0.1f, "m_effectRoundCount", 3);

        // Population shocks after a streak of months. The floor at the first level (500) is below
        // any population the city can have at a month's end; the cap at the top level (60000) is
        // above any it can reach.
        AddEvent<CrowedCity>(events, EventType.News, Always,
            "The city grew too fast and is crowded: {0} people moved away.",
            "m_growthRateThreshold", 0.01f, "m_roundCountThreshold", 2, "m_possibility", 0.5f,
            "m_populationDecreaseFactor", 0.2f, "m_minClampPopulation", 500);
        // DepressedCity needs three months past the 0.6 happiness mark, against CrowedCity's two
        // months past a growth rate of 0.01.
        AddEvent<DepressedCity>(events, EventType.News, Always,
            "People have been unhappy here for months: {0} people left the city.",
            "m_happinessThreshold", 0.6f, "m_roundCountThreshold", 3, "m_possibility", 0.5f,
            "m_populationDecreaseFactor", 0.2f, "m_minClampPopulation", 500);
        // A decrease factor of 0.2 takes 2000 from a city of 10000, leaving 8000.
        AddEvent<SeriousHaze>(events, EventType.Environment, Always,
            "Serious haze for months on end: {0} people left the city.",
            "m_pollutionThreshold", 0.5f, "m_roundCountThreshold", 2, "m_possibility", 0.5f,
            "m_populationDecreaseFactor", 0.2f, "m_minClampPopulation", 500);
        // The growth shocks roll less often (0.3) but move more people. A factor of 0.3 on 40000
        // brings 12000 in, for 52000, under the 60000 cap.
        AddEvent<HappiestCity>(events, EventType.News, Always,
            "Voted the happiest city in the country: {0} people moved in.",
            "m_happinessThreshold", 0.9f, "m_roundCountThreshold", 3, "m_possibility", 0.3f,
            "m_populationIncreaseFactor", 0.3f, "m_maxClampPopulation", 60000);
        AddEvent<MostLivableCity>(events, EventType.Environment, Always,
            "Named the most livable city for its clean air: {0} people moved in.",
            "m_pollutionThreshold", 0.1f, "m_roundCountThreshold", 3, "m_possibility", 0.3f,
            "m_populationIncreaseFactor", 0.3f, "m_maxClampPopulation", 60000);

        // Work under way: a factor of 1 doubles the months left.
        AddEvent<ConstructionNoiseComplain>(events, EventType.News, Always,
            "Residents complain about the building noise: work under way takes longer.",
            "m_happinessThreshold", 0.7f, "m_possibility", 0.3f, "m_constructDelayFactor", 1f);
        // All three delay events use a factor of 1, which turns 3 months left into 6. They are
        // gated by happiness 0.7, pollution 0.4 and a two-month streak.
        AddEvent<EnvironmentGroupProtest>(events, EventType.Environment, Always,
            "Environmental groups protest against the pollution: work under way takes longer.",
            "m_pollutionThreshold", 0.4f, "m_possibility", 0.3f, "m_constructDelayFactor", 1f);
        // Here the streak field is named m_triggerRoundCount, not m_roundCountThreshold as in the
        // population shocks, because each pair names a field of its own class.
        AddEvent<ShortOfElectricity>(events, EventType.News, Always,
            "Power cuts for months: work under way takes longer.",
            "m_triggerRoundCount", 2, "m_possibility", 0.5f, "m_constructDelayFactor", 1f);
        // StadiumInBuild shortens work instead of delaying it, gated on city level 2 and a 0.3
        // chance.
        AddEvent<StadiumInBuild>(events, EventType.News, Always,
            "The town was picked to host a big game: the stadium is finished early.",
            "m_cityLevelThreshold", 2, "m_possibility", 0.3f);

        // New kinds of building, once a game.
        AddEvent<BuildTouristPark>(events, EventType.News, Once,
            "Visitors are coming: you can now build a Tourist Park.",
            "m_tourismThreshold", 0.006f);
        // The National Park's tourism mark of 0.009 is above the Tourist Park's 0.006. Both are
        // Once, so each unlock is announced a single time.
        AddEvent<BuildNationalPark>(events, EventType.News, Once,
            "Visitors love the countryside: you can now build a National Park on the hills.",
            "m_tourismThreshold", 0.009f);
        // The solar farm and tidal plant open at levels 2 and 3, the same levels the level cards
        // in CardEvents read.
        AddEvent<BuildSmallSolarFarm>(events, EventType.News, Once,
            "Now that the city is a Town, you can build a Small Solar Farm.",
            "m_cityLevelThreshold", 2);
        AddEvent<BuildTidalPlant>(events, EventType.News, Once,
            "Now that the city is a City, you can build a Tidal Plant on the coast.",
            "m_cityLevelThreshold", 3);

        // Buildings finished.
        AddEvent<BuildComplete>(events, EventType.News, Always, "The {0} is finished.");
        // This event is set to Once, so the 0.2 happiness drop comes a single time per game, not
        // once for each nuclear plant.
        AddEvent<ConcernOverNuclear>(events, EventType.News, Once,
            "People are worried about the new nuclear plant: happiness falls this month.",
            "m_happinessDecreaseFactor", 0.2f);

        // The city's level and the carbon market.
        AddEvent<CityGrow>(events, EventType.News, Always, "The city grew from {0} to {1}.");
        // These pass no pairs; the {0} and {1} placeholders stay in the raw description.
        AddEvent<CityDecrease>(events, EventType.News, Always, "The city shrank back to {0}.");
        AddEvent<CarbonSettlement>(events, EventType.Market, Always,
            "The yearly carbon review: a city of your size is allowed {0} carbon a period.");
        // SettlementRemind and SettlementRemindTip share their text and their remind mark of 1, so
        // the event and the tip stay in step.
        AddEvent<SettlementRemind>(events, EventType.Market, Always,
            "Months to the carbon settlement: {0}. Check your allowance.",
            "m_remindCountThreshold", 1);
        // A price of 8 lies between the market's minimum of 5 and its start price of 10 set in
        // GameManagers. The gap count of 3 is set with it.
        AddEvent<LowPriceRemind>(events, EventType.Market, Always,
            "Carbon allowances are cheap this month: a good time to buy.",
            "m_lowPriceThreshold", 8f, "m_gapCountThreshold", 3);

        // Tips, shown as the month changes.
        Tip<CityGrowTip>(events, "Your city has grown: it is now a {0}.");
        Tip<CityDecreaseTip>(events, "Your city has shrunk: it is a {0} again.");
        Tip<CarbonSettlementTip>(events, "A new year: a city of your size is allowed {0} carbon a period.");
        Tip<SettlementRemindTip>(events, "Months to the carbon settlement: {0}. Check your allowance.",
            "m_remindCountThreshold", 1);
        // The tips reuse marks from above: 0.7 happiness as in ConstructionNoiseComplain, and 0.3
        // pollution as in HazeWeather.
        Tip<HappinessTip>(events, "People are unhappy: give them enough power and clean air.",
            "m_happinessThreshold", 0.7f);
        Tip<PollutionTip>(events, "The air is getting dirty: plant trees or build cleaner power.",
            "m_pollutionThreshold", 0.3f);
        // PowerTip passes no pairs and keeps its class values.
        Tip<PowerTip>(events, "The city is short of power: build more power plants.");
        Tip<LastYearTip>(events, "Only three months of your term are left.",
            "m_yearCount", 2, "m_monthCount", 10);
    }

    /// <summary>An event listed in the event panel under its type.</summary>
    static void AddEvent<T>(GameObject parent, EventType type, EventTriggerType trigger, string description, params object[] pairs) where T : Event
    {
        // The event type picks the panel tab. Only Environment, News and Market are used here; the
        // All tab is the city statistics page in EventUI.
        SetAll(Add<T>(Go(typeof(T).Name, parent), "m_eventType", type, "m_triggerType", trigger, "m_rawDescription", description), pairs);
    }

    /// <summary>A tip: a message at the month's change, outside the event panel.</summary>
    static void Tip<T>(GameObject parent, string description, params object[] pairs) where T : Event
    {
        // Tips set neither an event type nor a trigger type, so both keep their class values.
        SetAll(Add<T>(Go(typeof(T).Name, parent), "m_rawDescription", description), pairs);
    }
}
