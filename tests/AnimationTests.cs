/*
 * Checks the buildings' display animations by loading a game whose saved tiles were rewritten to
 * chosen building types, then stepping the clock with Player.Run in small slices and sampling the
 * result. Sprite alphas and counts come from the Session's look text through regular expressions,
 * while heights, wheel angles and whole display states come straight from transforms. Most tests
 * call Load first, since it writes the save, edits it and reloads it before any sampling. The last
 * two tests demolish a loaded dock to check its tweens, and build a small plant through the menus
 * to check its smoke, its save node and its upgrade.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Holoville.HOTween.Core;
using UnityEngine;
using Xunit;

/// <summary>The buildings' animations: each display prefab's controller starts when its building is
/// built or loaded, and its tweens die with it.</summary>
public class AnimationTests
{
    /// <summary>A game saved after its first month with the given buildings on its first tiles, continued.</summary>
    static Session Load(params string[] buildTypes)
    {
        Session s = new Session().ToNewGame();
        s.NextTurn();
        string path = Path.Combine(s.DataPath, "Save", "game_save.xml");
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        // Argument i goes to the save node object_i, so the first type lands on object_0; if no
        // such node exists, SelectSingleNode gives null and the call on it throws a
        // NullReferenceException.
        for (int i = 0; i < buildTypes.Length; i++)
        {
            ((XmlElement)doc.SelectSingleNode("//object_" + i)).SetAttribute("build_type", buildTypes[i]);
        }
        doc.Save(path);
        // Restarting from the menu and pressing Continue reloads the edited file, so the buildings
        // are made by loading the save rather than by building them.
        s.Do("click MenuButton", "click MenuUI/Restart", "wait 1", "click Continue", "wait 6");
        return s;
    }

    /// <summary>The alpha that look prints for a sprite (1 when it prints none), by the sprite's path.</summary>
    static Dictionary<string, float> Alphas(Session s, string pathPart)
    {
        // Group 1 is the whole sprite path containing pathPart and group 2 the optional alpha. For
        // example, "sprite A/Icon: energy (alpha 0.35)" maps "A/Icon" to 0.35, and a line without
        // the bracket maps to 1. When a path appears twice, only its first line counts.
        return Regex.Matches(s.Look(), @"sprite (\S*" + Regex.Escape(pathPart) + @"\S*): \w+(?: \(alpha ([\d.]+)\))?")
            .GroupBy(m => m.Groups[1].Value)
            .ToDictionary(g => g.Key, g => g.First().Groups[2].Success ? float.Parse(g.First().Groups[2].Value, CultureInfo.InvariantCulture) : 1f);
    }

    static int Count(Session s, string text)
    {
        // Escaping makes dots and brackets in text match literally, and matches are counted
        // anywhere in the look text, not only at line starts.
        return Regex.Matches(s.Look(), Regex.Escape(text)).Count;
    }

    [Fact]
    public void APlantsEnergyIconBlinksTwiceEveryElevenSeconds()
    {
        using (Session s = Load("SmallSolarFarm", "SolarFarm", "LargeSolarFarm", "HydroPlant", "GeothermalPlant"))
        {
            List<Dictionary<string, float>> samples = new List<Dictionary<string, float>>();
            // 108 samples taken 0.1 s apart cover 10.8 s, just under one eleven-second cycle.
            for (int i = 0; i < 108; i++)
            {
                samples.Add(Alphas(s, "/Icon"));
                s.Player.Run(0.1f);
            }
            // Five buildings with one energy icon each.
            Assert.Equal(5, samples[0].Count);
            foreach (string icon in samples[0].Keys)
            {
                // Indexing throws if an icon is missing from a later sample.
                float[] alphas = samples.Select(a => a[icon]).ToArray();
                // Each icon must be dimmed in 5 to 9 samples, 0.5 to 0.9 s in all, and must fall
                // below 0.2 at least once.
                Assert.InRange(alphas.Count(a => a < 1f), 5, 9);
                Assert.True(alphas.Min() < 0.2f, icon);
            }
        }
    }

    [Fact]
    public void ChimneysPuffThreeTimesAndEachPuffRisesAndFades()
    {
        using (Session s = Load("SmallCoalPlant", "CoalPlant", "LargeCoalPlant", "SmallGasTurbinePlant", "GasTurbinePlant",
            "LargeGasTurbinePlant", "CoGenFarmland", "SmallNuclearPlant", "NuclearPlant", "LargeNuclearPlant"))
        {
            s.Do("wait 15");
            // 13 chimneys and 6 cooling towers, three puffs each; only the towers' puffs spread four ways.
            Assert.Equal(19 * 3, Count(s, "/Group/up: smoke"));
            Assert.Equal(6 * 3, Count(s, "/Group/left: smoke"));
            s.Do("wait 10");
            // The same count 10 s later shows that the puffs repeat in place rather than adding
            // new smoke sprites.
            Assert.Equal(19 * 3, Count(s, "/Group/up: smoke"));
            // a coal plant's puff rises 0.3 over 3 seconds, holds 3, and starts again
            Transform group = GameObject.Find("CoalPlant(Clone)/Chimney1/Smoke(Clone)/Group").transform;
            List<float> heights = new List<float>();
            // 24 steps of 0.25 s sample 6 s, one full rise and hold, so both the bottom and the
            // top of the puff are seen.
            for (int i = 0; i < 24; i++)
            {
                heights.Add(group.localPosition.y);
                s.Player.Run(0.25f);
            }
            Assert.InRange(heights.Min(), 0f, 0.05f);
            Assert.InRange(heights.Max(), 0.28f, 0.3f);
            Assert.Contains(Alphas(s, "/Group/up").Values, a => a < 1f);
        }
    }

    [Fact]
    public void BubblesRiseAndFadeOverAndOver()
    {
        using (Session s = Load("GeothermalPlant", "TouristPark", "NationalPark"))
        {
            // Fifteen bubble sprites across the three loaded buildings.
            Assert.Equal(15, Count(s, "/Bubble(Clone): bubble"));
            string bubble = Alphas(s, "GeothermalPlant(Clone)/Bubbles/Bubble").Keys.First();
            int rises = 0;
            bool shown = false;
            for (int i = 0; i < 100; i++)
            {
                // A rise is counted each time the bubble's alpha goes from at most 0.9 to above
                // it. Because shown starts false, a bubble visible at the first sample counts as
                // one. 100 steps of 0.25 s give 25 s in which to see two.
                bool visible = Alphas(s, "GeothermalPlant(Clone)/Bubbles/Bubble")[bubble] > 0.9f;
                rises += visible && !shown ? 1 : 0;
                shown = visible;
                s.Player.Run(0.25f);
            }
            Assert.True(rises >= 2, "rises: " + rises);
        }
    }

    [Fact]
    public void TurbineAndTidalWheelsTurnClockwiseOnceEachPeriod()
    {
        using (Session s = Load("SmallWindFarm", "WindFarm", "LargeWindFarm", "TidalPlant"))
        {
            // seconds a turn of each wheel, by building and wheel
            Dictionary<string, float> periods = new Dictionary<string, float>
            {
                { "SmallWindFarm(Clone)/Wheel1", 30f }, { "WindFarm(Clone)/Wheel1", 30f }, { "WindFarm(Clone)/Wheel2", 25f },
                { "LargeWindFarm(Clone)/Wheel1", 30f }, { "LargeWindFarm(Clone)/Wheel2", 25f }, { "LargeWindFarm(Clone)/Wheel3", 28f },
                { "TidalPlant(Clone)/Wheel1", 20f }, { "TidalPlant(Clone)/Wheel2", 20f }, { "TidalPlant(Clone)/Wheel3", 20f },
            };
            // GameObject.Find gives null for a missing path, and reading .transform then throws.
            Transform[] wheels = periods.Keys.Select(p => GameObject.Find(p).transform).ToArray();
            float[] before = wheels.Select(w => w.localEulerAngles.z).ToArray();
            s.Player.Run(2f);
            for (int i = 0; i < wheels.Length; i++)
            {
                // The angle change is wrapped into [-180, 180). A wheel going from 10 to 346
                // degrees gives 336 + 540 = 876, then 876 % 360 = 156, then 156 - 180 = -24. That
                // matches -720/30 for a 30 s wheel over 2 s; the negative sign means a clockwise
                // turn, and precision 0 compares whole degrees.
                Assert.Equal(-720f / periods.Values.ElementAt(i), (wheels[i].localEulerAngles.z - before[i] + 540f) % 360f - 180f, 0);
            }
        }
    }

    /// <summary>Where the parts of a display object stand and how they show.</summary>
    static string State(GameObject display)
    {
        // Every active transform of the display, the display itself included, gives one entry:
        // position x and y, rotation y and z, scale y, and the sprite's colour and enabled flag. A
        // change in any other value is not seen.
        return string.Join(";", display.GetComponentsInChildren<Transform>().Select(t =>
        {
            SpriteRenderer r = t.GetComponent<SpriteRenderer>();
            return string.Format(CultureInfo.InvariantCulture, "{0:F3} {1:F3} {2:F3} {3:F3} {4:F3} {5}", t.localPosition.x, t.localPosition.y,
                t.localRotation.y, t.localRotation.z, t.localScale.y, r == null ? "" : r.color + " " + r.enabled);
        }));
    }

    [Fact]
    public void EveryOtherSceneryMovesAndDemolishingKillsItsTweens()
    {
        using (Session s = Load("Dock", "GasWell", "PaperMill", "CoGenPaperMill", "CoGenRichFarmland", "AmusementPark",
            "SkiResort", "DolphinWatching", "CoalMine", "MajorPort", "Airstrip"))
        {
            // the buildings, and the hills' clouds, the sea's dolphins and the forests' bamboo
            Dictionary<GameObject, string> displays = Object.FindObjectsOfType<OperationObject>()
                .Select(o => (GameObject)Inspector.Get(o, "m_displayGameObject")).Where(d => d != null).ToDictionary(d => d, State);
            // Eleven loaded buildings plus eight scenery displays.
            Assert.Equal(11 + 2 + 5 + 1, displays.Count);
            HashSet<GameObject> moved = new HashSet<GameObject>();
            // 41 one-second steps; a display counts as moved once any step differs from its first
            // state.
            for (int i = 0; i < 41; i++)
            {
                s.Player.Run(1f);
                moved.UnionWith(displays.Keys.Where(d => State(d) != displays[d]));
            }
            // Checking the names of the never-moved displays against an empty list makes a failure
            // list them.
            Assert.Empty(displays.Keys.Except(moved).Select(d => d.name));

            // The list is copied before demolishing, so the tweens are still at hand however the
            // controller's own list changes.
            List<ABSTweenComponent> tweens = new List<ABSTweenComponent>((List<ABSTweenComponent>)Inspector.Get(Object.FindObjectsOfType<Ani_Controller_Dock>()[0], "m_tweenComponents"));
            s.Do("tap Scene1/Middleground/Tile(Clone)#1", "tap Tile(Clone)/Button2", "click ConfirmUI/Dialog/Confirm");
            Assert.DoesNotContain("Dock(Clone)", s.Look());
            // Exactly three of the dock's tweens must be marked destroyed.
            Assert.Equal(3, tweens.Count(t => t.destroyed));
        }
    }

    [Fact]
    public void ANewSmallPlantIsBuiltAnimatedAndOffersItsUpgrade()
    {
        using (Session s = new Session().ToNewGame())
        {
            s.Do("tap Tile(Clone)#3", "tap Tile(Clone)/Button1", "drag BuildUI/ScrollView -4000 0");
            Assert.Contains("BuildInfo(Clone)/Name: Airstrip", s.Look());
            Assert.Contains("Picture: SmallCoalPlant", s.Look());
            Assert.Contains("ConfirmMoney/Money: 200", s.Look());
            s.Do("click BuildUI/Dialog/ConfirmMoney");
            s.NextTurn();
            s.Do("wait 3");
            Assert.Contains("SmallCoalPlant(Clone)/Chimney/Smoke(Clone)/Group/up: smoke", s.Look());
            XmlDocument save = new XmlDocument();
            save.Load(Path.Combine(s.DataPath, "Save", "game_save.xml"));
            // The third tile is saved as object_2, and object_1 stays None.
            Assert.Equal("SmallCoalPlant", ((XmlElement)save.SelectSingleNode("//object_2")).GetAttribute("build_type"));
            Assert.Equal("None", ((XmlElement)save.SelectSingleNode("//object_1")).GetAttribute("build_type"));
            s.Do("tap Tile(Clone)#3", "tap Tile(Clone)/Button1");
            // Tapping the same tile again offers the next size up.
            Assert.Contains("BuildInfo(Clone)/Name: Coal Plant", s.Look());
        }
    }
}
