/*
 * Cuts population after growth has stayed above a threshold for several consecutive turn ends and
 * a chance roll passes. A saved counter tracks the streak. DoEvent shrinks population toward a
 * floor just under the previous city level's upper bound and records the cut for the description.
 */
using UnityEngine;

internal class CrowedCity : Event
{
    [SerializeField]
    private float m_growthRateThreshold;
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

    /// <summary>
    /// Number of consecutive turn ends with growth above the threshold. A low-growth turn or a
    /// trigger resets it; it is the only field saved.
    /// </summary>
    private int m_currentRoundCount = 0;
    /// <summary>
    /// Written by DoEvent and read by GetDescription; it is not part of the save data.
    /// </summary>
    private int m_decreasePopulation = 0;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
    }

    private void OnNextTurnEndEvent()
    {
        GameInfoData gameInfoData = Game.Singleton.Info;
        if (gameInfoData.GrowthRate > m_growthRateThreshold)
        {
            m_currentRoundCount++;
            // With a threshold of 3, the first roll comes on the third high-growth turn. A failed
            // roll leaves the streak counting, so every later high-growth turn rolls again until
            // one passes.
            if (m_currentRoundCount >= m_roundCountThreshold && Random.value <= m_possibility)
            {
                EventManager.Singleton.OnEventTrigger(this);
                m_currentRoundCount = 0;
            }
        }
        else
        {
            m_currentRoundCount = 0;
        }
    }

    public override void DoEvent()
    {
        GameInfoData gameInfoData = Game.Singleton.Info;
        int population = gameInfoData.Population;
        ValueRange cityLevelPopulation = Game.Singleton.GetCityLevelPopulation(gameInfoData.CityLevel - 1);
        // The floor sits 2 below the end of the previous level's population range. A floor of 0 or
        // less is replaced by the configured minimum.
        int clampPopulation = (int)(cityLevelPopulation.end - 2);
        if (clampPopulation <= 0)
        {
            clampPopulation = m_minClampPopulation;
        }
        AssertUtil.Assert(population >= clampPopulation);
        // Only the excess over the floor is scaled, with the factor clamped to [0, 1]. For
        // population 1500, floor 998 and factor 0.3: 502 times 0.3 is 150.6, truncated to a cut of
        // 150.
        m_decreasePopulation = (int)((population - clampPopulation) * Mathf.Clamp01(m_populationDecreaseFactor));
        Game.Singleton.UpdatePopulation(-m_decreasePopulation);
    }

    public override string GetDescription()
    {
        return string.Format(m_rawDescription, m_decreasePopulation);
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("CrowedCity");
        data.AddKeyInt("CrowedCity", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentRoundCount = data.GetKeyInt("CrowedCity", "current_round_count");
    }
}
