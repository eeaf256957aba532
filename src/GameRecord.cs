/// <summary>
/// Summary of one finished game: the player's name, final city figures, the five category scores
/// with their overall score, and a config string. GameRecordManager stores each instance as one
/// record element with one XML attribute per property.
/// </summary>
class GameRecord
{
    public string Player { get; set; }
    public float Happiness { get; set; }
    public float PowerProduct { get; set; }
    public float PowerCost { get; set; }
    public float Pollution { get; set; }
    public int CityLevel { get; set; }
    public float Money { get; set; }
    public int OverallScore { get; set; }
    public int PopulationScore { get; set; }
    public int PowerScore { get; set; }
    public int PollutionScore { get; set; }
    public int HappinessScore { get; set; }
    public int EmissionScore { get; set; }
    public string Config { get; set; }

    /// <summary>
    /// Lists every property in declaration order, for logging.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[GameRecord: Player={0}, Happiness={1}, PowerProduct={2}, PowerCost={3}, Pollution={4}, CityLevel={5}, Money={6}, OverallScore={7}, PopulationScore={8}, PowerScore={9}, PollutionScore={10}, HappinessScore={11}, EmissionScore={12}, Config={13}]", Player, Happiness, PowerProduct, PowerCost, Pollution, CityLevel, Money, OverallScore, PopulationScore, PowerScore, PollutionScore, HappinessScore, EmissionScore, Config);
    }
}
