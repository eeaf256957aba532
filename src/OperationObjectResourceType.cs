/// <summary>
/// The resource under a tile, found by prospecting. None (0) is the default.
/// </summary>
enum OperationObjectResourceType
{
    None = 0,
    Coal,
    Gas
}
