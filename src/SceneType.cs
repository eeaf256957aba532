/// <summary>
/// The scenes of the scrolling map: the city (Main) and the five map scenes of the config.
/// </summary>
enum SceneType
{
    Main,
    Scene1,
    Scene2,
    Scene3,
    Scene4,
    Scene5
}
