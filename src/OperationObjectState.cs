/// <summary>
/// What a tile is doing. None (0) is idle; Operating is the same value, since an idle tile is the
/// one that runs (its coal or gas icon shows then), and the state parser looks at the six values
/// 0..5 only.
/// </summary>
enum OperationObjectState
{
    None = 0,
    Building,
    Prospecting,
    Logging,
    Planting,
    Cleaning,
    Operating = None
}
