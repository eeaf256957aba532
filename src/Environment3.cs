/*
 * At each turn end where the city level is at least m_cityLevelThreshold, it fires at once and
 * enables Environment card 3. With a repeating trigger type it would fire on every such turn. It
 * saves no state.
 */
using System;
using UnityEngine;

class Environment3 : CardEvent
{
    [SerializeField]
    String m_rawDescription;

    [SerializeField]
    int m_cityLevelThreshold = 7;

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
        // With the default threshold, level 7 already counts.
        if(info.CityLevel >= m_cityLevelThreshold)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Environment, 3, true);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Environment, 3);

        return string.Format(m_rawDescription, data.Name);
    }

    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Environment, 3);
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
