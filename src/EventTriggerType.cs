/// <summary>
/// Once: the event retires after it has been triggered. Infinite: it can be triggered again.
/// </summary>
enum EventTriggerType
{
    Once,
    Infinite
}
