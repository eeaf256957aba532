/// <summary>
/// A plain, logic-free holder of one turn's city figures. GameScore reads it through
/// Game.Singleton.Info after each turn. CityLevel and Population feed the population score, and
/// PowerProduct minus PowerCost feeds the power score. Pollution and Happiness are clamped there to
/// the 0-to-1 range and then scaled to 100.
/// </summary>
class GameInfoData
{
    public string PlayerName { get; set; }
    public int Population { get; set; }
    public float Happiness { get; set; }
    public float PowerUnhappiness { get; set; }
    public float PollutionUnhappiness { get; set; }
    public float Money { get; set; }
    public float MoneyEarn { get; set; }
    public float MoneyEarnTourism { get; set; }
    public float MoneyEarnRevenue { get; set; }
    public float MoneyEarnPower { get; set; }
    public float MoneyCost { get; set; }
    public float MoneyCostPower { get; set; }
    public float MoneyCostResource { get; set; }
    public float MoneyCostCarbon { get; set; }
    public float LocalBodyRate { get; set; }
    public int CoalCount { get; set; }
    public int GasCount { get; set; }
    public float PowerProduct { get; set; }
    public float PowerCost { get; set; }
    public float Pollution { get; set; }
    public float PollutionIncrease { get; set; }
    public float PollutionDecrease { get; set; }
    public float Tourism { get; set; }
    public float GrowthRate { get; set; }
    public int CityLevel { get; set; }
}
