using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 严重雾霾：
/// 
/// 条件：污染值高于某一个定值
/// </summary>
class SeriousHaze : Event
{
    [SerializeField]
    private float m_pollutionThreshold;
    [SerializeField]
    private int m_roundCountThreshold;
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_populationDecreaseFactor;
    [SerializeField]
    private int m_minClampPopulation;
    [SerializeField]
    private string m_rawDescription;

    private int m_currentRoundCount;
    private int m_decreasePopulation;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
    }

    void OnNextTurnEndEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        if (info.Pollution > m_pollutionThreshold)
        {
            m_currentRoundCount++;
            if (m_currentRoundCount >= m_roundCountThreshold)
            {
                if (Random.value <= m_possibility)
                {
                    EventManager.Singleton.OnEventTrigger(this);
                    m_currentRoundCount = 0;
                }
            }
        }
        else
        {
            m_currentRoundCount = 0;
        }
    }

    public override void DoEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        int current_population = info.Population;
        ValueRange range = Game.Singleton.GetCityLevelPopulation(info.CityLevel - 1);
        int min_population = (int)(range.end - 2);
        if (min_population <= 0)
        {
            min_population = m_minClampPopulation;
        }
        AssertUtil.Assert(current_population >= min_population);
        m_decreasePopulation = (int)((current_population - min_population) * Mathf.Clamp01(m_populationDecreaseFactor));
        Game.Singleton.UpdatePopulation(-m_decreasePopulation);
    }

    public override string GetDescription()
    {
        return string.Format(m_rawDescription, m_decreasePopulation);
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("SeriousHaze");
        data.AddKeyInt("SeriousHaze", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentRoundCount = data.GetKeyInt("SeriousHaze", "current_round_count");
    }
}
