/*
 * Enables Environment card 2 once pollution has stayed above a threshold for several turn ends in
 * a row, and keeps the running count in the save data.
 */
using System;
using UnityEngine;

class Environment2 : CardEvent
{
    [SerializeField]
    float m_pollutionThreshold;

    [SerializeField]
    int m_roundCountThreshold;

    [SerializeField]
    String m_rawDescription;

    /// <summary>
    /// Turn ends in a row with pollution strictly above m_pollutionThreshold; any turn at or below
    /// it resets the count to zero.
    /// </summary>
    int m_currentRoundCount = 0;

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
        if(info.Pollution > m_pollutionThreshold)
        {
            m_currentRoundCount++;
            // With a threshold of 3: above, above, below ends at 0, while three aboves in a row
            // fire the event and reset to 0, so three more are needed before it fires again.
            if(m_currentRoundCount >= m_roundCountThreshold)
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
        CardManager.Singleton.EnableCard(CardType.Environment, 2, true);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Environment, 2);
        return string.Format(m_rawDescription, data.Name);
    }

    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Environment, 2);
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("Environment2");
        data.AddKeyInt("Environment2", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentRoundCount = data.GetKeyInt("Environment2", "current_round_count");
    }
}
