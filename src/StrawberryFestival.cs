/*
 * An event checked at the start of each turn that may fire only when GetDateByTurnCount places the
 * date in month 3. It rolls the configured possibility on each such turn. Running it applies the
 * tourism factor through the game, and it saves nothing.
 */
using UnityEngine;
using System;

internal class StrawberryFestival : Event
{
    [SerializeField]
    float m_possibility;
    [SerializeField]
    float m_tourismIncreaseFactor;
    [SerializeField]
    string m_rawDescription;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnBeginEvent -= OnNextTurnBeginEvent;
    }

    void OnNextTurnBeginEvent()
    {
        int turnCount = Game.Singleton.TurnCount;
        // The date tested is the one for turn count plus one, not for the current count.
        GameUtil.Date date = GameUtil.GetDateByTurnCount(turnCount + 1);
        if (date.Month == 3)
        {
            if (UnityEngine.Random.value <= m_possibility)
            {
                EventManager.Singleton.OnEventTrigger(this);
            }
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.UpdateTourismFactor(m_tourismIncreaseFactor);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
