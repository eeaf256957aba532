/*
 * Builds the card-unlock events. CardEvents makes one parent GameObject and calls CardEvent once
 * per card class, grouped by when each card is checked. CardEvent puts a child named after the
 * class under that parent and adds the class as a component set to trigger once with its
 * description. It then hands the remaining name/value pairs to SetAll. GameManagers calls
 * CardEvents last, after Sounds and GameEvents.
 */
using UnityEngine;
using static Inspector;
using BuildType = OperationObjectBuildType;

static partial class Scenes
{
    /// <summary>One GameObject per card-unlock event, named after its class. Each fires once; the
    /// city levels (1 to 4), the scores (0 to 100), pollution and happiness (0 to 1) and the streaks
    /// fit the twelve months of a term.</summary>
    static void CardEvents()
    {
        GameObject go = Go("CardEvents");

        // At a win: a score reached, or no dirty building ever begun.
        CardEvent<Power4>(go, "Never short of power all term: you won the card {0}.", "m_powerScoreThreshold", 100);
        CardEvent<Office2>(go, "Always within the carbon allowance: you won the card {0}.", "m_emissionScoreThreshold", 100);
        CardEvent<Environment8>(go, "The happiest city around: you won the card {0}.", "m_happinessScoreThreshold", 90);
        // Garbage1 and Water10 read the same population score field with 20 and 30, so a term that
        // reaches 30 meets both marks.
        CardEvent<Garbage1>(go, "The city grew into a town: you won the card {0}.", "m_populationScoreThreshold", 20);
        CardEvent<Water10>(go, "The city grew into a real city: you won the card {0}.", "m_populationScoreThreshold", 30);
        // The forbidden types go in as an object array of build-type values. The three coal types
        // here and the two in Garbage9 are separate lists, one per card.
        CardEvent<Environment6>(go, "A term without coal: you won the card {0}.",
            "m_forbiddenBuildTypes", new object[] { BuildType.CoalPlant, BuildType.LargeCoalPlant, BuildType.CoalMine });
        CardEvent<Garbage9>(go, "A term without paper mills or nuclear waste: you won the card {0}.",
            "m_forbiddenBuildTypes", new object[] { BuildType.PaperMill, BuildType.NuclearPlant });

        // At a win, drawn with the other requests: any win, or an overall score reached.
        const string drawn = "A prize for your term: the card {0}.";
        // These eleven cards pass no pairs, so CardEvent gets an empty params array. Beyond the
        // trigger type and the shared description, they keep their class values.
        CardEvent<Power1>(go, drawn);
        CardEvent<Power5>(go, drawn);
        CardEvent<Traffic2>(go, drawn);
        CardEvent<Traffic6>(go, drawn);
        CardEvent<Office4>(go, drawn);
        CardEvent<Office9>(go, drawn);
        CardEvent<Water1>(go, drawn);
        CardEvent<Water6>(go, drawn);
        CardEvent<Environment5>(go, drawn);
        CardEvent<Environment7>(go, drawn);
        CardEvent<Garbage4>(go, drawn);
        // The overall-score cards come in three tiers: four at 60, five at 70 and four at 80.
        CardEvent<Power3>(go, drawn, "m_scoreThreshold", 60);
        CardEvent<Traffic4>(go, drawn, "m_scoreThreshold", 60);
        CardEvent<Office5>(go, drawn, "m_scoreThreshold", 60);
        CardEvent<Garbage2>(go, drawn, "m_scoreThreshold", 60);
        CardEvent<Power9>(go, drawn, "m_scoreThreshold", 70);
        CardEvent<Water8>(go, drawn, "m_scoreThreshold", 70);
        CardEvent<Environment9>(go, drawn, "m_scoreThreshold", 70);
        CardEvent<Garbage3>(go, drawn, "m_scoreThreshold", 70);
        CardEvent<Garbage10>(go, drawn, "m_scoreThreshold", 70);
        CardEvent<Traffic10>(go, drawn, "m_scoreThreshold", 80);
        CardEvent<Office8>(go, drawn, "m_scoreThreshold", 80);
        CardEvent<Water9>(go, drawn, "m_scoreThreshold", 80);
        CardEvent<Environment10>(go, drawn, "m_scoreThreshold", 80);

        // At a month's end: a streak, a city level, tourism.
        CardEvent<Environment2>(go, "Three smoggy months in a row taught the city a lesson: new card {0}.",
            "m_pollutionThreshold", 0.3f, "m_roundCountThreshold", 3);
        // Office1 pairs a higher pollution mark (0.6) with a shorter streak (2 months) than
        // Environment2's 0.3 over 3.
        CardEvent<Office1>(go, "Two months of thick smog in a row: new card {0}.",
            "m_pollutionThreshold", 0.6f, "m_roundCountThreshold", 2);
        // Power6 and Office7 set only the streak length, 2 and 4, so a four-month run reaches both
        // counts.
        CardEvent<Power6>(go, "Two months short of power in a row: new card {0}.", "m_roundCountThreshold", 2);
        CardEvent<Office7>(go, "Four months short of power in a row: new card {0}.", "m_roundCountThreshold", 4);
        // Traffic9 and Water4 trade mark against streak the same way: 0.85 over 3 months, or the
        // lower 0.7 over 2.
        CardEvent<Traffic9>(go, "Three unhappy months in a row: new card {0}.",
            "m_happinessThreshold", 0.85f, "m_roundCountThreshold", 3);
        CardEvent<Water4>(go, "Two very unhappy months in a row: new card {0}.",
            "m_happinessThreshold", 0.7f, "m_roundCountThreshold", 2);
        // Three cards read level 2 and three read level 3, each trio with the same text, so each
        // trio waits on one shared threshold.
        CardEvent<Water5>(go, "The city is a town now: new card {0}.", "m_cityLevelThreshold", 2);
        CardEvent<Garbage6>(go, "The city is a town now: new card {0}.", "m_cityLevelThreshold", 2);
        CardEvent<Environment3>(go, "The city is a town now: new card {0}.", "m_cityLevelThreshold", 2);
        CardEvent<Power7>(go, "The town is a real city now: new card {0}.", "m_cityLevelThreshold", 3);
        CardEvent<Traffic3>(go, "The town is a real city now: new card {0}.", "m_cityLevelThreshold", 3);
        CardEvent<Office10>(go, "The town is a real city now: new card {0}.", "m_cityLevelThreshold", 3);
        // Traffic7's tourism mark of 0.01 sits above the 0.006 and 0.009 that open the Tourist
        // Park and the National Park in GameEvents.
        CardEvent<Traffic7>(go, "Tourists crowd the streets: new card {0}.", "m_tourismThreshold", 0.01f);

        // When something is finished, settled, muted or collected.
        CardEvent<Power8>(go, "A solar farm is finished: new card {0}.");
        // These cards set no fields beyond the description; what they wait for is left to their
        // own classes.
        CardEvent<Traffic5>(go, "A ski resort is finished: new card {0}.");
        CardEvent<Water2>(go, "A co-generation paper mill is finished: new card {0}.");
        CardEvent<Water7>(go, "A tourist park is finished: new card {0}.");
        CardEvent<Garbage7>(go, "A national park is finished: new card {0}.");
        CardEvent<Environment1>(go, "A new forest has grown: new card {0}.");
        CardEvent<Garbage5>(go, "A ruin is cleared: new card {0}.");
        CardEvent<Office3>(go, "Carbon allowance to spare at the settlement: new card {0}.");
        CardEvent<Traffic8>(go, "The music is off and the streets are quiet: new card {0}.");
        CardEvent<Power10>(go, "A whole group of cards collected: new card {0}.");
    }

    /// <summary>A card event that fires once (and retires), with its description ({0} is the card's
    /// name) and other fields.</summary>
    static void CardEvent<T>(GameObject parent, string description, params object[] pairs) where T : CardEvent
    {
        // The child's name comes from typeof(T).Name. The trigger is fixed to Once for every card,
        // and the description is stored raw with its {0} still in it.
        T e = Add<T>(Go(typeof(T).Name, parent), "m_triggerType", EventTriggerType.Once, "m_rawDescription", description);
        // The card-specific pairs are applied in a second step, after the trigger type and
        // description are set.
        SetAll(e, pairs);
    }
}
