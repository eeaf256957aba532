/*
 * Plays new games by tapping tiles and checks both the screen text from Look and the save file
 * written at the last turn. TapTile addresses a tile by scene and position, Saved reads one
 * attribute of a tile from the save, and NewGame sets the chance of four events to zero so that
 * tiles change only through the test's own actions. Tiles in Scene3 are tapped after swiping up.
 * Some tests call the game's singletons directly to set up what an event would cause, such as a
 * finished construction or changed type data. Money starts at 3000, and the prices below are
 * checked against that figure.
 */
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>Tiles: the ring of actions, each action's dialog, the per-turn rule and the hooks of events.</summary>
public class TileTests
{
    /// <summary>The n-th tile of a scene (Scene1 holds a coal plant, a plain with coal, a bare plain,
    /// a forest of 500 wood and a bush of 60; Scene3 two seas, a sea with gas, a bush of 40, a plain).</summary>
    static string TapTile(int scene, int n)
    {
        // Every tile has the same name, Tile(Clone), so the "#n" suffix picks one by its position
        // under the scene's Middleground.
        return "tap Scene" + scene + "/Middleground/Tile(Clone)#" + n;
    }

    /// <summary>A value of the n-th tile (from 1, Scene1 first) in the game saved at the last turn.</summary>
    static string Saved(Session s, int n, string key)
    {
        XmlDocument doc = new XmlDocument();
        // The save is written when a turn ends, so Saved only shows changes once NextTurn has run.
        doc.Load(Path.Combine(s.DataPath, "Save", "game_save.xml"));
        // The save numbers tiles from 0, so Saved(s, 3, key) reads object_2. Tile 14 in the
        // logging test is the one tapped as Scene3's fourth.
        return ((XmlElement)doc.SelectSingleNode("//object_" + (n - 1))).GetAttribute(key);
    }

    /// <summary>A new game without the events that change tiles by chance.</summary>
    static Session NewGame(params string[] settings)
    {
        string[] quiet = { "AutoProspect", "ConstructionNoiseComplain", "EnvironmentGroupProtest", "ShortOfElectricity" };
        // Each event name becomes an override such as "AutoProspect.m_possibility=0", and the
        // test's own settings follow. NewGame("Game.m_money=5") therefore passes five overrides.
        return new Session(1280, 720, quiet.Select(e => e + ".m_possibility=0").Concat(settings).ToArray()).ToNewGame();
    }

    [Fact]
    public void TappingATileOpensItsRingAndTappingElsewhereClosesIt()
    {
        using (Session s = NewGame())
        {
            // The bare plain opens a ring of information, build, prospect and plant, with plant on
            // Button3, and the turn button stays disabled while the ring is open.
            s.Do(TapTile(1, 3));
            string look = s.Look();
            Assert.Contains("Tile(Clone)/Button0: information_btn", look);
            Assert.Contains("Tile(Clone)/Button3: plant_btn", look);
            Assert.Contains("NextTurn (disabled)", look);
            s.Do("tap City");
            Assert.DoesNotContain("Button0", s.Look());
            Assert.DoesNotContain("NextTurn (disabled)", s.Look());
            // The coal plant's ring has destroy on Button2, where the plain has prospect.
            s.Do(TapTile(1, 1));
            Assert.Contains("Tile(Clone)/Button2: destroy_btn", s.Look());
        }
    }

    [Fact]
    public void ATileThatOffersOnlyInformationStillGivesInputBack()
    {
        using (Session s = NewGame())
        {
            // After prospecting the coal plain, the sea's ring shows information only.
            s.Do(TapTile(1, 2), "tap Tile(Clone)/Button2", "click ConfirmUI/Dialog/ConfirmMoney", "swipe up", "swipe up", TapTile(3, 2));
            Assert.Contains("Tile(Clone)/Button0: information_btn", s.Look());
            Assert.DoesNotContain("Button1", s.Look());
            // The plain's build button must still open after that information-only ring.
            s.Do(TapTile(3, 5), TapTile(3, 5));
            Assert.Contains("Tile(Clone)/Button1: build_btn", s.Look());
        }
    }

    [Fact]
    public void AfterADialogTheNextTapIsTakenAtOnce()
    {
        using (Session s = NewGame())
        {
            // City info has to open on the very first tap after the prospect dialog closes, with
            // no wait in between.
            s.Do(TapTile(1, 2), "tap Tile(Clone)/Button2", "click ConfirmUI/Dialog/ConfirmMoney", "tap City");
            Assert.Contains("Small Town", s.Look());
            // The same holds after the city dialog: one tap on the plain opens its ring.
            s.Do("click CityInfoUI/Dialog/Confirm", TapTile(1, 3));
            Assert.Contains("Tile(Clone)/Button0: information_btn", s.Look());
        }
    }

    [Fact]
    public void InformationShowsTheTileCard()
    {
        using (Session s = NewGame())
        {
            s.Do(TapTile(1, 4), "tap Tile(Clone)/Button0");
            string look = s.Look();
            Assert.Contains("InformationUI/Card/Name: Forest", look);
            Assert.Contains("InformationUI/Dialog/Info: Trees that clean the air.", look);
            // The card's rows are read from the Forest type. Row2's 500 matches the forest's wood
            // in Scene1.
            Assert.Contains("Row0/Value: 0.0005", look);
            Assert.Contains("Row1/Value: -5.0", look);
            Assert.Contains("Row2/Icon: wood_left", look);
            Assert.Contains("Row2/Value: 500", look);
            s.Do("click InformationUI/Dialog/Confirm");
            Assert.DoesNotContain("InformationUI", s.Look());
        }
    }

    [Fact]
    public void BuildingCountsDownItsTurnsThenTheBuildingStands()
    {
        using (Session s = NewGame())
        {
            // Dragging the list 400 left shows the gas turbine plant at 450, and paying it leaves
            // 3000 - 450 = 2550.
            s.Do(TapTile(1, 3), "tap Tile(Clone)/Button1", "drag BuildUI/ScrollView -400 0");
            Assert.Contains("BuildUI/Dialog/ConfirmMoney/Money: 450", s.Look());
            Assert.Contains("button UI Root/BuildUI/Previous", s.Look());
            s.Do("click BuildUI/Dialog/ConfirmMoney");
            Assert.Contains("InfoUI/Money: 2550", s.Look());
            Assert.Contains("Tile(Clone)/State: building_state", s.Look());
            s.NextTurn();
            // One turn in, the tile is still building with one turn left. After the second turn it
            // stands, and the new marker is shown.
            Assert.Equal("Building", Saved(s, 3, "state"));
            Assert.Equal("1", Saved(s, 3, "left_round_count"));
            s.NextTurn();
            Assert.Equal("GasTurbinePlant", Saved(s, 3, "build_type"));
            Assert.Contains("Tile(Clone)/GasTurbinePlant(Clone): GasTurbinePlant", s.Look());
            Assert.Contains("Tile(Clone)/New: new_marker", s.Look());
        }
    }

    [Fact]
    public void AnUnlockedBuildingWithNoTurnsStandsAtOnce()
    {
        using (Session s = NewGame())
        {
            // The small solar farm is unlocked by a direct call. It lies 1200 to the left in the
            // list, and it stands as soon as it is paid for, without a building state.
            OperationObjectTypeData.Singleton.EnableBuild(OperationObjectBuildType.SmallSolarFarm);
            s.Do(TapTile(1, 3), "tap Tile(Clone)/Button1", "drag BuildUI/ScrollView -1200 0", "click BuildUI/Dialog/ConfirmMoney");
            Assert.Contains("Tile(Clone)/SmallSolarFarm(Clone): SmallSolarFarm", s.Look());
            Assert.DoesNotContain("building_state", s.Look());
        }
    }

    [Theory]
    [InlineData(1, "BuildUI/Dialog/ConfirmMoney")]
    [InlineData(2, "ConfirmUI/Dialog/ConfirmMoney")]
    [InlineData(3, "ConfirmUI/Dialog/ConfirmMoney")]
    public void AnActionWithoutTheMoneyShowsTheLackMessage(int button, string pay)
    {
        // With only 5 money, build, prospect and plant on the bare plain all fail. The money stays
        // at 5, and the tile gets no state marker.
        using (Session s = NewGame("Game.m_money=5"))
        {
            s.Do(TapTile(1, 3), "tap Tile(Clone)/Button" + button, "click " + pay);
            Assert.Contains("Not enough money.", s.Look());
            Assert.Contains("InfoUI/Money: 5", s.Look());
            Assert.DoesNotContain("_state", s.Look());
        }
    }

    [Fact]
    public void ProspectingOnceAMonthRevealsTheCoalAndOffersTheMine()
    {
        using (Session s = NewGame())
        {
            // Prospecting costs 10 (3000 to 2990) and can be done once a month. Tile 3 then no
            // longer offers it, so plant moves from Button3 up to Button2.
            s.Do(TapTile(1, 2), "tap Tile(Clone)/Button2", "click ConfirmUI/Dialog/ConfirmMoney", TapTile(1, 3));
            Assert.Contains("InfoUI/Money: 2990", s.Look());
            Assert.Contains("Tile(Clone)/Button2: plant_btn", s.Look());
            s.Do("tap City");
            s.NextTurn();
            s.NextTurn();
            // Two turns after prospecting, the save marks the tile as prospected. The card shows
            // coal, the tile shows the coal icon, and the build list offers a coal mine.
            Assert.Equal("True", Saved(s, 2, "has_prospected"));
            s.Do(TapTile(1, 2), "tap Tile(Clone)/Button0");
            Assert.Contains("Row0/Icon: coal_left", s.Look());
            Assert.Contains("Tile(Clone)/Resource: coal_icon", s.Look());
            s.Do("click InformationUI/Dialog/Confirm", "tap Tile(Clone)/Button1");
            Assert.Contains("Name: Coal Mine", s.Look());
        }
    }

    [Fact]
    public void LoggingTakesWoodAndEarnsMoneyUntilTheWoodRunsOut()
    {
        using (Session s = NewGame())
        {
            // Logging the Scene3 bush of 40 wood takes 20 each turn: 40 to 20 after one turn, then
            // 0. At 0 the tile goes back to no building and no state.
            s.Do("swipe up", "swipe up", TapTile(3, 4), "tap Tile(Clone)/Button2", "click ConfirmUI/Dialog/Confirm");
            s.NextTurn();
            Assert.Equal("20", Saved(s, 14, "left_wood_count"));
            Assert.Equal("Logging", Saved(s, 14, "state"));
            s.NextTurn();
            Assert.Equal("None", Saved(s, 14, "build_type"));
            Assert.Equal("None", Saved(s, 14, "state"));
        }
    }

    [Fact]
    public void PlantingGrowsAForestAfterItsTurns()
    {
        using (Session s = NewGame())
        {
            // Planting costs 100 (3000 to 2900). After two turns a forest stands, with between 200
            // and 500 wood.
            s.Do(TapTile(1, 3), "tap Tile(Clone)/Button3", "click ConfirmUI/Dialog/ConfirmMoney");
            Assert.Contains("InfoUI/Money: 2900", s.Look());
            s.NextTurn();
            Assert.Equal("Planting", Saved(s, 3, "state"));
            s.NextTurn();
            Assert.Equal("Forest", Saved(s, 3, "build_type"));
            Assert.InRange(int.Parse(Saved(s, 3, "left_wood_count")), 200, 500);
        }
    }

    [Fact]
    public void DemolishingLeavesARuinThatCleanupClears()
    {
        using (Session s = NewGame())
        {
            // Demolishing costs nothing and leaves ruins. Cleaning them costs 50, and after a turn
            // the tile is empty with no power influence left.
            s.Do(TapTile(1, 1), "tap Tile(Clone)/Button2", "click ConfirmUI/Dialog/Confirm", TapTile(1, 1));
            Assert.Contains("Tile(Clone)/Main: Ruins", s.Look());
            Assert.Contains("Tile(Clone)/Button1: cleanup_btn", s.Look());
            s.Do("tap Tile(Clone)/Button1");
            Assert.Contains("ConfirmUI/Dialog/ConfirmMoney/Money: 50", s.Look());
            s.Do("click ConfirmUI/Dialog/ConfirmMoney");
            s.NextTurn();
            Assert.Equal("None", Saved(s, 1, "build_type"));
            Assert.Equal("False", Saved(s, 1, "should_cleanup"));
            Assert.Equal("0", Saved(s, 1, "current_power_influence"));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CancellingOrDemolishingALimitedBuildingFreesItsSlot(bool finished)
    {
        using (Session s = NewGame())
        {
            // The building 800 to the left is expected to be the limited one, since tile 2's list
            // lacks "Nuclear Plant" while tile 3 holds it.
            s.Do(TapTile(1, 3), "tap Tile(Clone)/Button1", "drag BuildUI/ScrollView -800 0", "click BuildUI/Dialog/ConfirmMoney");
            s.Do(TapTile(1, 2), "tap Tile(Clone)/Button1");
            Assert.DoesNotContain("Nuclear Plant", s.Look());
            if (finished)
            {
                // OperationObjects[2] is tile 3. A factor of 0 finishes its work, so the action
                // offered becomes Demolish instead of Cancel work.
                OperationObjectController.Singleton.UpdateLeftRoundCount(OperationObjectController.Singleton.OperationObjects[2], 0f);
            }
            s.Do("click BuildUI/Dialog/Cancel", "tap City", TapTile(1, 3), "tap Tile(Clone)/Button1");
            Assert.Contains(finished ? "Card/Name: Demolish" : "Card/Name: Cancel work", s.Look());
            s.Do("click ConfirmUI/Dialog/Confirm", TapTile(1, 2), "tap Tile(Clone)/Button1");
            // Whichever way the work ends, the slot is free again at once, and tile 2 lists
            // Nuclear Plant.
            Assert.Contains("Nuclear Plant", s.Look());
            s.Do("click BuildUI/Dialog/Cancel", "tap City");
            s.NextTurn();
            Assert.Equal("None", Saved(s, 3, "state"));
            Assert.Equal(finished ? "Ruins" : "None", Saved(s, 3, "build_type"));
            // After a restart with Continue, the saved game still has the slot free.
            s.Restart();
            s.ToMainMenu();
            s.Do("click Continue", "wait 6", TapTile(1, 2), "tap Tile(Clone)/Button1");
            Assert.Contains("Nuclear Plant", s.Look());
        }
    }

    [Fact]
    public void EachTurnAddsTheTilesInfluenceAndMovesTheirStateOn()
    {
        using (Session s = NewGame())
        {
            Assert.Contains("InfoUI/Power: 0%", s.Look());
            s.NextTurn();
            Assert.DoesNotContain("InfoUI/Power: 0%", s.Look());
            // One turn adds wood to the untouched plants: the forest goes from 500 to 510 and the
            // bush from 60 to 61.
            Assert.Equal("510", Saved(s, 4, "left_wood_count"));
            Assert.Equal("61", Saved(s, 5, "left_wood_count"));
        }
    }

    [Theory]
    [InlineData(0.4f, "None", "CoalPlant")]
    [InlineData(2f, "Building", "None")]
    public void EventsStretchOrFinishAConstruction(float factor, string state, string type)
    {
        using (Session s = NewGame())
        {
            // Without a drag, the list's first building is the coal plant.
            s.Do(TapTile(1, 3), "tap Tile(Clone)/Button1", "click BuildUI/Dialog/ConfirmMoney");
            // A factor of 0.4 lets it stand after one turn. A factor of 2 leaves it still
            // building, with no type yet.
            OperationObjectController.Singleton.UpdateLeftRoundCount(OperationObjectController.Singleton.OperationObjects[2], factor);
            s.NextTurn();
            Assert.Equal(state, Saved(s, 3, "state"));
            Assert.Equal(type, Saved(s, 3, "build_type"));
        }
    }

    [Fact]
    public void EventsRevealAResourceAndChangeTypeData()
    {
        using (Session s = NewGame())
        {
            // The forced auto prospect returns true and shows the coal icon a second later.
            Assert.True(OperationObjectController.Singleton.DoAutoProspect());
            OperationObjectTypeInfluenceData data = OperationObjectTypeData.Singleton.GetTypeInfluenceData(OperationObjectBuildType.CoalPlant);
            // Fixing both ends of the range at 20 sets a known value, which the build card then
            // shows in Row1 once it is written back.
            data.PowerInfluenceRange = new Vector2(20f, 20f);
            OperationObjectTypeData.Singleton.SetTypeInfluenceData(OperationObjectBuildType.CoalPlant, data);
            s.Do("wait 1");
            Assert.Contains("Tile(Clone)/Resource: coal_icon", s.Look());
            s.Do(TapTile(1, 3), "tap Tile(Clone)/Button1");
            Assert.Contains("Row1/Value: 20.0", s.Look());
        }
    }
}
