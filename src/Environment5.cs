/*
 * Requests a trigger on every game win, with no other condition, and EventManager's random draw
 * after the win decides whether Environment card 5 is enabled. The description puts the card name
 * into {0}, and nothing is saved.
 */
using System;
using UnityEngine;

class Environment5 : CardEvent
{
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
        EventManager.Singleton.RequestEventTrigger(this);
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Environment, 5, true);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Environment, 5);
        return string.Format(m_rawDescription, data.Name);
    }

    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Environment, 5);
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
