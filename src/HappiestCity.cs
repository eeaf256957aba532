using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 最幸福城市：
/// 
/// 条件：幸福值高于某一个定值
/// </summary>
class HappiestCity : Event
{
    [SerializeField]
    private float m_happinessThreshold;
    [SerializeField]
    private int m_roundCountThreshold;
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_populationIncreaseFactor;
    [SerializeField]
    private int m_maxClampPopulation;
    [SerializeField]
    private string m_rawDescription;

    private int m_currentRoundCount;
    private int m_increasePopulation;
    private int m_baseCityLevel;
    private int m_basePopulation;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
        Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
    }

    void OnNextTurnBeginEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        m_baseCityLevel = info.CityLevel;
        m_basePopulation = info.Population;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnBeginEvent -= OnNextTurnBeginEvent;
        Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
    }

    void OnNextTurnEndEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        if (info.Happiness > m_happinessThreshold)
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
        ValueRange range = Game.Singleton.GetCityLevelPopulation(m_baseCityLevel + 1);
        int max_population = (int)(range.begin - 1);
        if (max_population <= 0)
        {
            max_population = m_maxClampPopulation;
        }
        AssertUtil.Assert(max_population >= m_basePopulation);
        m_increasePopulation = (int)((max_population - m_basePopulation) * Mathf.Clamp01(m_populationIncreaseFactor));
        Game.Singleton.UpdatePopulation(m_increasePopulation);
    }

    public override string GetDescription()
    {
        return string.Format(m_rawDescription, m_increasePopulation);
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("HappiestCity");
        data.AddKeyInt("HappiestCity", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentRoundCount = data.GetKeyInt("HappiestCity", "current_round_count");
    }
}
