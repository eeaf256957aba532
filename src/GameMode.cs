/// <summary>
/// The panel of the mode bar. Construct is 0 because a game starts in it without setting it.
/// </summary>
enum GameMode
{
    Construct = 0,
    Trade,
    Card,
    Event
}
