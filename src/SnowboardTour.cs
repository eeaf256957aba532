/*
 * An event checked at the start of each turn that fires with the configured possibility, but only
 * once a ski resort has been built. Running it applies the happiness factor through the game. It
 * keeps no state of its own, so save and load do nothing.
 */
using UnityEngine;
using System;

internal class SnowboardTour : Event
{
    [SerializeField]
    float m_possibility;
    [SerializeField]
    float m_happinessIncreaseFactor;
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
        if (GameUtil.HasBuilt(OperationObjectBuildType.SkiResort) && UnityEngine.Random.value <= m_possibility)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.UpdateHappinessFactor(m_happinessIncreaseFactor);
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
