/*
 * After a win, asks EventManager to trigger it when the overall score reaches m_scoreThreshold.
 * The request only joins a pool, and EventManager fires a limited random selection from that pool
 * after the win, so reaching the score does not promise that Environment card 10 gets enabled.
 */
using System;
using UnityEngine;

class Environment10 : CardEvent
{
    [SerializeField]
    int m_scoreThreshold;

    [SerializeField]
    String m_rawDescription;

    public override void OnEnabled()
    {
        Game.Singleton.OnGameWinEvent += OnGameWinEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnGameWinEvent -= OnGameWinEvent;
    }

    void OnGameWinEvent()
    {
        // A score equal to the threshold counts.
        if (GameScore.Singleton.OverallScore >= m_scoreThreshold)
        {
            EventManager.Singleton.RequestEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Environment, 10, true);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Environment, 10);
        return string.Format(m_rawDescription, data.Name);
    }

    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Environment, 10);
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
