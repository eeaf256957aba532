using UnityEngine;
using static Inspector;

static partial class Scenes
{
    /// <summary>Clouds drifting across the city's sky, behind the city. Their group sits at the top of
    /// the view, 2 above the Main scene's middle, and they hang up to a fifth of the view's height (10)
    /// below it; the "device width" is the view's half-width (9 at 16:9).</summary>
    static void GameSceneDecor()
    {
        GameObject cloud = Go("Cloud");
        SpriteRenderer renderer = cloud.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite("cloud", 200, 100);
        renderer.sortingLayerName = "Main";
        renderer.sortingOrder = -50;
        GameObject clouds = Go("Clouds", GameObject.Find("SceneManager/Main"));
        clouds.transform.localPosition = new Vector3(0f, 2f, 0f);
        Add<Cloud_Move_Controller>(clouds,
            "cloud_pro", Engine.MakeAsset(cloud),
            "cloud_group", clouds.transform,
            "device_width", 9f,
            "device_height", 10f);
    }
}
