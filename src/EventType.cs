/// <summary>
/// The tabs of the event panel; the tab selectors and the per-tab counts are indexed by these four
/// values. Events of type All are never cleared from their tab; the other tabs show the events of
/// the last turn. This global enum hides UnityEngine.EventType in the game's files.
/// </summary>
enum EventType
{
    All = 0,
    Market,
    Environment,
    News
}
