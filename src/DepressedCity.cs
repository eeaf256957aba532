/*
 * Cuts population after happiness has stayed below a threshold for several turn ends in a row and
 * a chance roll succeeds. A saved counter holds the streak length. The effect lowers population
 * toward a floor taken from the previous city level's range and keeps the cut so the description
 * can report it.
 */
using UnityEngine;

internal class DepressedCity : Event
{
    [SerializeField]
    private float m_happinessThreshold;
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
    /// Length of the current low-happiness streak. It returns to 0 on a happier turn or after a
    /// trigger and is the value persisted by OnSave.
    /// </summary>
    private int m_currentRoundCount = 0;
    /// <summary>
    /// Kept only between DoEvent and GetDescription; OnSave does not write it.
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
        if (gameInfoData.Happiness < m_happinessThreshold)
        {
            m_currentRoundCount++;
            // After the streak reaches the threshold, each further unhappy turn rolls again; a
            // success resets the streak, so the next trigger needs a full new streak.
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
        // The floor is the previous level's range end minus 2, falling back to
        // m_minClampPopulation when that result is not positive.
        int clampPopulation = (int)(cityLevelPopulation.end - 2);
        if (clampPopulation <= 0)
        {
            clampPopulation = m_minClampPopulation;
        }
        AssertUtil.Assert(population >= clampPopulation);
        // The cut is a clamped fraction of population above the floor. With population 800, floor
        // 498 and factor 0.5, the excess of 302 gives a cut of 151.
        m_decreasePopulation = (int)((population - clampPopulation) * Mathf.Clamp01(m_populationDecreaseFactor));
        Game.Singleton.UpdatePopulation(-m_decreasePopulation);   
    }

    public override string GetDescription()
    {
        return string.Format(m_rawDescription, m_decreasePopulation);
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("DepressedCity");
        data.AddKeyInt("DepressedCity", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentRoundCount = data.GetKeyInt("DepressedCity", "current_round_count");
    }
}
