/*
 * Builds the display prefabs for ground and building types. Each known type gets a sprite named
 * after the type, child sprites and empty anchor points laid out in local coordinates, HOPath
 * paths for parts that travel, and an animation controller whose fields are set from name/value
 * pairs. Smoke and bubble templates are built as separate assets and handed to controllers that
 * emit them. A type with no case has its temporary object destroyed and yields null, so callers
 * must accept null. Append grows the pair lists where a loop decides how many parts there are.
 */
using Holoville.HOTween;
using Holoville.HOTween.Path;
using UnityEngine;
using static Inspector;
using BaseType = OperationObjectBaseType;
using BuildType = OperationObjectBuildType;

static partial class Scenes
{
    /// <summary>The display prefab of a ground, with its scenery: clouds past the hills, a dolphin in the
    /// sea; null for plain land.</summary>
    static GameObject DisplayPrefab(BaseType type)
    {
        GameObject p = Go(type.ToString());
        // Ground pictures are 140 by 100; building pictures below are 140 by 160.
        p.AddComponent<SpriteRenderer>().sprite = new Sprite(type.ToString(), 140, 100);
        switch (type)
        {
            case BaseType.Hill:
                // There are two clouds. The transparent one at 0.9, 0.4 is passed as a scene part.
                // The other comes from a separate Part call and becomes the template that the
                // controller is given along with the Sky anchor.
                SpriteRenderer cloud = Clear(Part(p, "Cloud", "cloud", 0.9f, 0.4f));
                Add<Ani_Controller_Mountain>(p, "cloudPro", Engine.MakeAsset(Clear(Part(p, "Cloud", "cloud", 0f, 0f))).gameObject,
                    "cloudParent", Point(p, "Sky", 0f, 0.4f), "cloudTrPro", cloud.transform, "cloudSrPro", cloud);
                break;
            case BaseType.Sea:
                Add<Ani_Controller_Dolphin>(p, "dolphin", Part(p, "Dolphin", "dolphin", 0.2f, -0.1f).transform, "shadow", Shadow(p));
                break;
            default:
                // Destroyed at once rather than at the end of the frame, so plain land leaves no
                // stray object in the scene.
                Object.DestroyImmediate(p);
                return null;
        }
        return Engine.MakeAsset(p);
    }

    /// <summary>The display prefab of a building: its picture and the parts its animation controller
    /// moves; null for a building drawn by its sprite alone.</summary>
    static GameObject DisplayPrefab(BuildType type)
    {
        GameObject p = Go(type.ToString());
        p.AddComponent<SpriteRenderer>().sprite = new Sprite(type.ToString(), 140, 160);
        // One half-size scale in x and y, shared by every smoke scale field below.
        Vector3 puff = new Vector3(0.5f, 0.5f, 1f);
        switch (type)
        {
            case BuildType.Forest:
                Add<Ani_Controller_Bamboo>(p, "leaf_1", Part(p, "Leaf1", "leaf", -0.4f, 0.5f).transform, "leaf_2", Part(p, "Leaf2", "leaf", -0.1f, 0.6f).transform,
                    "leaf_3", Part(p, "Leaf3", "leaf", 0.2f, 0.5f).transform, "leaf_4", Part(p, "Leaf4", "leaf", 0.4f, 0.6f).transform);
                break;
            case BuildType.CoalMine:
                GameObject cage = Part(p, "Cage", "mine_cage", 0.3f, -0.1f).gameObject;
                // The path starts where the cage stands, at 0.3, -0.1, and rises straight up by
                // 0.6 to y 0.5.
                Path(cage, PathType.Linear, 0.3f, -0.1f, 0.3f, 0.5f);
                Add<Ani_Controller_CoalMine>(p, "cageOut", cage.transform, "cageSlide_1", Part(p, "Slide1", "mine_cart", 0.6f, 0.5f).transform,
                    "cageSlide_2", Part(p, "Slide2", "mine_cart", 0.4f, 0.5f).transform, "cageSlide_3", Part(p, "Slide3", "mine_cart", 0.2f, 0.5f).transform);
                break;
            case BuildType.GasWell:
                Add<Ani_Controller_GasWell>(p, "head", Part(p, "Head", "pump_head", 0f, 0.5f).transform, "rope", Part(p, "Rope", "pump_rope", 0.3f, 0.2f).transform);
                break;
            case BuildType.SmallCoalPlant:
            case BuildType.SmallGasTurbinePlant:
                // The small coal and gas plants take the same fields, so one case picks the
                // controller type and uses the non-generic Add.
                Add(p, type == BuildType.SmallCoalPlant ? typeof(Ani_Controller_SmallCoalPlant) : typeof(Ani_Controller_SmallGasTurbinePlant),
                    "m_smokePrefab", Smoke(false), "m_smokeScale", puff, "smokeParent", Point(p, "Chimney", 0.2f, 0.7f), "eIconSr", Icon(p));
                break;
            case BuildType.CoalPlant:
            case BuildType.GasTurbinePlant:
                Add(p, type == BuildType.CoalPlant ? typeof(Ani_Controller_CoalPlant) : typeof(Ani_Controller_GasTurbinePlant),
                    "m_smokePrefab", Smoke(false), "m_smokeOneScale", puff, "m_smokeTwoScale", puff,
                    "smokeParent_1", Point(p, "Chimney1", -0.2f, 0.7f), "smokeParent_2", Point(p, "Chimney2", 0.2f, 0.7f), "eIconSr", Icon(p));
                break;
            case BuildType.LargeCoalPlant:
            case BuildType.LargeGasTurbinePlant:
                Add(p, type == BuildType.LargeCoalPlant ? typeof(Ani_Controller_LargeCoalPlant) : typeof(Ani_Controller_LargeGasTurbinePlant),
                    "m_smokePrefab", Smoke(false), "m_smokeOneScale", puff, "m_smokeTwoScale", puff, "m_smokeThreeScale", puff,
                    "smokeParent_1", Point(p, "Chimney1", -0.3f, 0.7f), "smokeParent_2", Point(p, "Chimney2", 0f, 0.8f),
                    "smokeParent_3", Point(p, "Chimney3", 0.3f, 0.7f), "eIconSr", Icon(p));
                break;
            case BuildType.SmallNuclearPlant:
                // Nuclear plants pass true to Smoke, the Normal mode in which all four pieces
                // move. The fossil plants above pass false, for Simple.
                Add<Ani_Controller_SmallNuclearPlant>(p, "smokePro", Smoke(true), "smokeParent", Point(p, "Tower", 0f, 0.7f), "smokeNum", 3, "eIconSr", Icon(p));
                break;
            case BuildType.NuclearPlant:
                Add<Ani_Controller_NuclearPlant>(p, "smokePro_1", Smoke(true), "smokePro_2", Smoke(true), "smokeNum", 3, "eIconSr", Icon(p),
                    "smokeParent_1", Point(p, "Tower1", -0.3f, 0.7f), "smokeParent_2", Point(p, "Tower2", 0.3f, 0.7f));
                break;
            case BuildType.LargeNuclearPlant:
                Add<Ani_Controller_LargeNuclearPlant>(p, "smokePro_1", Smoke(true), "smokePro_2", Smoke(true), "smokePro_3", Smoke(true),
                    "smokeNum", 3, "eIconSr", Icon(p), "smokeParent_1", Point(p, "Tower1", -0.4f, 0.7f),
                    "smokeParent_2", Point(p, "Tower2", 0f, 0.8f), "smokeParent_3", Point(p, "Tower3", 0.4f, 0.7f));
                break;
            case BuildType.SmallSolarFarm:
                Add<Ani_Controller_SmallSolarFarm>(p, "eIconSr", Icon(p));
                break;
            case BuildType.SolarFarm:
                Add<Ani_Controller_SolarFarm>(p, "eIconSr", Icon(p));
                break;
            case BuildType.LargeSolarFarm:
                Add<Ani_Controller_LargeSolarFarm>(p, "eIconSr", Icon(p));
                break;
            case BuildType.HydroPlant:
                Add<Ani_Controller_HydroPlant>(p, "eIconSr", Icon(p));
                break;
            case BuildType.SmallWindFarm:
                Add<Ani_Controller_SmallWindFarm>(p, "wheelTr", Wheel(p, 1, 0f), "eIconSr", Icon(p));
                break;
            case BuildType.WindFarm:
                // Wheels sit at y 0.6, spread symmetrically about the centre: at 0 for one wheel,
                // at -0.3 and 0.3 for two, and at -0.4, 0 and 0.4 for three.
                Add<Ani_Controller_WindFarm>(p, "wheelTr_1", Wheel(p, 1, -0.3f), "wheelTr_2", Wheel(p, 2, 0.3f), "eIconSr", Icon(p));
                break;
            case BuildType.LargeWindFarm:
            case BuildType.TidalPlant:
                // The tidal plant reuses the large wind farm's three-wheel layout with its own
                // controller.
                Add(p, type == BuildType.LargeWindFarm ? typeof(Ani_Controller_LargeWindFarm) : typeof(Ani_Controller_TidalPlant),
                    "wheelTr_1", Wheel(p, 1, -0.4f), "wheelTr_2", Wheel(p, 2, 0f), "wheelTr_3", Wheel(p, 3, 0.4f), "eIconSr", Icon(p));
                break;
            case BuildType.GeothermalPlant:
                Add<Ani_Controller_GeothermalPlant>(p, "bulbPro", Bubble(), "bulbParent", Point(p, "Bubbles", 0f, 0.5f), "eIconSr", Icon(p));
                break;
            case BuildType.NationalPark:
                // The national park emits bubbles from its centre and the tourist park from 0.2
                // higher, in the same way as the geothermal plant.
                Add<Ani_Controller_Geothermal>(p, "bulbPro", Bubble(), "bulbParent", Point(p, "HotSpring", 0f, 0f));
                break;
            case BuildType.TouristPark:
                Add<Ani_Controller_TouristPark>(p, "bulbPro", Bubble(), "bulbParent", Point(p, "Fountain", 0f, 0.2f));
                break;
            case BuildType.PaperMill:
                Add<Ani_Controller_PaperMill>(p, "waterSr", Part(p, "Water", "mill_water", 0.3f, -0.3f));
                break;
            case BuildType.CoGenPaperMill:
                Add<Ani_Controller_CoGenPaperMill>(p, "waterSr", Part(p, "Water", "mill_water", 0.3f, -0.3f));
                break;
            case BuildType.CoGenFarmland:
                Add<Ani_Controller_CoGenFarmland>(p, "m_smokePrefab", Smoke(false), "m_smokeScale", puff, "smokeParent", Point(p, "Digester", 0.3f, 0.5f));
                break;
            case BuildType.CoGenRichFarmland:
                Add<Ani_Controller_CoGenRichFarmland>(p, "gasSr", Part(p, "Gas", "biogas_tank", 0.4f, 0.4f),
                    "cow_1", Cow(p, "Cow1", -0.3f), "cow_2", Cow(p, "Cow2", 0.1f));
                break;
            case BuildType.AmusementPark:
                AmusementPark(p);
                break;
            case BuildType.SkiResort:
                GameObject[] cabins = new GameObject[3];
                for (int i = 0; i < cabins.Length; i++)
                {
                    // All three cabins start at the same point and share the same straight path
                    // from -0.5, -0.3 to 0.5, 0.5; nothing here staggers them.
                    cabins[i] = Part(p, "Cabin" + (i + 1), "lift_cabin", -0.5f, -0.3f).gameObject;
                    Path(cabins[i], PathType.Linear, -0.5f, -0.3f, 0.5f, 0.5f);
                }
                GameObject skier = Part(p, "Skier", "skier", 0.4f, 0.4f).gameObject;
                // The skier's curve runs from 0.4, 0.4 downhill through two bends to -0.1, -0.4.
                Path(skier, PathType.Curved, 0.4f, 0.4f, 0f, 0.1f, 0.3f, -0.2f, -0.1f, -0.4f);
                Add<Ani_Controller_SkiField>(p, "cage_1", cabins[0], "cage_2", cabins[1], "cage_3", cabins[2], "people", skier);
                break;
            case BuildType.DolphinWatching:
                Add<Ani_Controller_DolphinWatching>(p, "dolphin", Part(p, "Dolphin", "dolphin", -0.3f, -0.4f).transform,
                    "boat", Part(p, "Boat", "boat", 0.3f, -0.3f).transform, "shadow", Shadow(p));
                break;
            case BuildType.Dock:
                SpriteRenderer goods = Part(p, "Goods", "cargo", 0.3f, 0.2f);
                Add<Ani_Controller_Dock>(p, "goodsTs", goods.transform, "goodsSr", goods, "rope", Rope(p, "Rope", 0.3f));
                break;
            case BuildType.MajorPort:
                SpriteRenderer goods1 = Part(p, "Goods1", "cargo", -0.3f, 0.2f);
                SpriteRenderer goods2 = Part(p, "Goods2", "cargo", 0.3f, 0.2f);
                Add<Ani_Controller_MajorPort>(p, "goodsTs_1", goods1.transform, "goodsSr_1", goods1, "rope_1", Rope(p, "Rope1", -0.3f),
                    "goodsTs_2", goods2.transform, "goodsSr_2", goods2, "rope_2", Rope(p, "Rope2", 0.3f));
                break;
            case BuildType.Airstrip:
                SpriteRenderer landing = Part(p, "LandingPlane", "plane", -0.7f, 0.8f);
                // The landing plane is visible and descends from the top left to 0.4, -0.1. The
                // departing one starts transparent and climbs to 0.7, 0.8.
                Path(landing.gameObject, PathType.Curved, -0.7f, 0.8f, -0.3f, 0.2f, 0.4f, -0.1f);
                SpriteRenderer takingOff = Clear(Part(p, "DepartingPlane", "plane", -0.4f, -0.1f));
                Path(takingOff.gameObject, PathType.Curved, -0.4f, -0.1f, 0.3f, 0.2f, 0.7f, 0.8f);
                Add<Ani_Controller_Airstrip>(p, "plane_down", landing.gameObject, "down_sr", landing, "plane_up", takingOff.gameObject, "up_sr", takingOff);
                break;
            default:
                Object.DestroyImmediate(p);
                return null;
        }
        return Engine.MakeAsset(p);
    }

    /// <summary>A Ferris wheel whose six cages hang at its anchors, and four runners on a track whose
    /// points are given in world space (the controller converts them into the track's space).</summary>
    static void AmusementPark(GameObject p)
    {
        GameObject wheel = Part(p, "Wheel", "ferris_wheel", -0.3f, 0.4f).gameObject;
        Transform track = Point(p, "Track", 0f, 0f);
        object[] values = { "wheelGo", wheel, "m_refTransform", track };
        for (int i = 0; i < 6; i++)
        {
            float angle = i * Mathf.PI / 3f;
            // The six anchors are children of the wheel, on a circle of radius 0.4 at 60-degree
            // steps. For example, i = 1 gives PI/3, about 0.2, 0.35, and i = 3 gives -0.4, 0. The
            // cages themselves start at the park's origin.
            values = Append(values, "cage_" + (i + 1), Part(p, "Cage" + (i + 1), "ferris_cage", 0f, 0f).gameObject,
                "pos_" + (i + 1), Point(wheel, "Anchor" + (i + 1), 0.4f * Mathf.Cos(angle), 0.4f * Mathf.Sin(angle)));
        }
        for (int i = 0; i < 4; i++)
        {
            // Runners are children of the track and share one closed curve whose first and last
            // points are both 0.1, -0.3, so a lap ends where it began.
            GameObject runner = Part(track.gameObject, "Runner" + i, "coaster_car", 0.1f, -0.3f).gameObject;
            Path(runner, PathType.Curved, 0.1f, -0.3f, 0.5f, 0.3f, 0.7f, -0.2f, 0.1f, -0.3f);
            values = Append(values, "runnerTrans_" + i, runner.transform);
        }
        Add<Ani_Controller_AmusementPark>(p, values);
    }

    static object[] Append(object[] values, params object[] more)
    {
        // Returns a new array holding values followed by more. Neither input changes, so callers
        // must reassign the result.
        object[] all = new object[values.Length + more.Length];
        values.CopyTo(all, 0);
        more.CopyTo(all, values.Length);
        return all;
    }

    /// <summary>Adds a component of the given type and sets its fields from name/value pairs.</summary>
    static void Add(GameObject go, System.Type type, params object[] pairs)
    {
        // Used where the controller type is picked at run time; the generic Add serves fixed
        // types.
        SetAll(go.AddComponent(type), pairs);
    }

    /// <summary>A child with a sprite, at a local position.</summary>
    static SpriteRenderer Part(GameObject parent, string name, string sprite, float x, float y)
    {
        Transform t = Point(parent, name, x, y);
        SpriteRenderer renderer = t.gameObject.AddComponent<SpriteRenderer>();
        // Every part sprite is 40 by 40 and named after the sprite argument, not after the object.
        renderer.sprite = new Sprite(sprite, 40, 40);
        return renderer;
    }

    /// <summary>A sprite made transparent: it fades in when its animation begins.</summary>
    static SpriteRenderer Clear(SpriteRenderer renderer)
    {
        // White with zero alpha, so the sprite's own colours show unchanged once the alpha rises.
        renderer.color = new Color(1f, 1f, 1f, 0f);
        return renderer;
    }

    /// <summary>An empty child at a local position: an emitter or an anchor.</summary>
    static Transform Point(GameObject parent, string name, float x, float y)
    {
        GameObject go = Go(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go.transform;
    }

    /// <summary>A path through the points given as x, y pairs (in the space of the object's parent).</summary>
    static void Path(GameObject go, PathType type, params float[] xy)
    {
        // Integer halving drops an unpaired last value: six floats give three points, and seven
        // still give three.
        Vector3[] points = new Vector3[xy.Length / 2];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Vector3(xy[2 * i], xy[2 * i + 1], 0f);
        }
        // The path type is set alongside the points. Linear joins the points with straight
        // segments, while Curved runs smoothly through them.
        Add<HOPath>(go, "m_points", points, "m_pathType", type);
    }

    /// <summary>The power plants' energy icon, above the building.</summary>
    static SpriteRenderer Icon(GameObject p)
    {
        return Part(p, "Icon", "energy_icon", 0.5f, 0.9f);
    }

    static Transform Wheel(GameObject p, int n, float x)
    {
        return Part(p, "Wheel" + n, "turbine_wheel", x, 0.6f).transform;
    }

    /// <summary>A dolphin's shadow in the water, at 200/255 alpha, as its dive ends.</summary>
    static SpriteRenderer Shadow(GameObject p)
    {
        SpriteRenderer shadow = Part(p, "DolphinShadow", "dolphin_shadow", 0f, -0.4f);
        // 200/255 is an alpha of about 0.78.
        shadow.color = new Color(1f, 1f, 1f, 200f / 255f);
        return shadow;
    }

    /// <summary>A crane rope, at the length it ends each lift with.</summary>
    static Transform Rope(GameObject p, string name, float x)
    {
        Transform rope = Part(p, name, "crane_rope", x, 0.5f).transform;
        // Stretched to 1.6 times its height, in y only.
        rope.localScale = new Vector3(1f, 1.6f, 1f);
        return rope;
    }

    /// <summary>A cow: a standing and an eating body, and a head with both faces, which nods.</summary>
    static GameObject Cow(GameObject p, string name, float x)
    {
        GameObject cow = Point(p, name, x, -0.3f).gameObject;
        // The head is its own object holding both faces, so the controller can nod it as one. The
        // two bodies sit directly under the cow.
        GameObject head = Point(cow, "Head", -0.15f, 0.05f).gameObject;
        Add<Ani_Controller_Cow>(cow, "bodyStand", Part(cow, "BodyStand", "cow_stand", 0f, 0f), "bodyEat", Part(cow, "BodyEat", "cow_eat", 0f, 0f),
            "headStand", Part(head, "HeadStand", "cow_head_up", 0f, 0f), "headEat", Part(head, "HeadEat", "cow_head_down", 0f, 0f),
            "ani_head", head.transform);
        return cow;
    }

    /// <summary>A smoke puff: a group of four pieces. Normal mode moves all four; Simple only the
    /// top one.</summary>
    static GameObject Smoke(bool normal)
    {
        GameObject smoke = Go("Smoke");
        GameObject group = Go("Group", smoke);
        // m_animMode is given as a name string, Normal or Simple.
        object[] values = { "smokeGroup", group.transform, "m_animMode", normal ? "Normal" : "Simple" };
        foreach (string piece in new[] { "up", "down", "left", "right" })
        {
            SpriteRenderer renderer = Part(group, piece, "smoke", 0f, 0f);
            // Each piece adds its transform and renderer under its suffix, for example
            // smokePiece_up and smokeRenderer_up.
            values = Append(values, "smokePiece_" + piece, renderer.transform, "smokeRenderer_" + piece, renderer);
        }
        Add<Ani_Controller_Smoke>(smoke, values);
        return Engine.MakeAsset(smoke);
    }

    /// <summary>A bubble, clear until it rises.</summary>
    static GameObject Bubble()
    {
        // Cleared before it becomes an asset, so the template starts invisible. Its controller is
        // given the bubble's own transform and renderer.
        SpriteRenderer bubble = Engine.MakeAsset(Clear(Part(null, "Bubble", "bubble", 0f, 0f)));
        Add<Ani_Cotroller_Bulb>(bubble.gameObject, "bulbTs", bubble.transform, "bulbSr", bubble);
        return bubble.gameObject;
    }
}
