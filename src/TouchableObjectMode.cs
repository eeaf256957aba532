/// <summary>
/// How a touchable object answers a press. ToggleSelect is 0 because a tile's main object never
/// has its mode set and must toggle its selection; the ring buttons are set to Tap.
/// </summary>
enum TouchableObjectMode
{
    ToggleSelect = 0,
    Tap
}
