/// <summary>
/// The kind of one stat row on an info or build card.
/// </summary>
enum OperationObjectDataUIType
{
    MoneyEarn,
    PowerInfluence,
    TourismInfluence,
    PollutionInfluence,
    CoalInfluence,
    GasInfluence,
    CoalLeft,
    GasLeft,
    WoodLeft,
    RoundLeft
}
