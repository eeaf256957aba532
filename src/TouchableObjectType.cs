/// <summary>
/// The action of a button in a tile's action ring.
/// </summary>
enum TouchableObjectType
{
    Information,
    Build,
    Prospect,
    Log,
    Destroy,
    Plant,
    Cleanup,
    Cancel
}
