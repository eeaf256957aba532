/*
 * An event checked at each turn end. It fires with the configured possibility only while a stadium
 * is under construction and the city level is at least the threshold. Running it finds the first
 * operation object that is building a stadium, calls UpdateLeftRoundCount with 0 on it, and stops
 * after that one. It keeps no saved state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

internal class StadiumInBuild : Event
{
    [SerializeField]
    float m_possibility;
    [SerializeField]
    string m_rawDescription;
    [SerializeField]
    int m_cityLevelThreshold = 8;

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
        if (GameUtil.IsBuilding(OperationObjectBuildType.Stadium))
        {
            GameInfoData infoData = Game.Singleton.Info;
            // With the default threshold of 8, a city at level 7 with a stadium under construction
            // never rolls; at level 8 or higher it rolls at every turn end.
            if (infoData.CityLevel >= m_cityLevelThreshold)
            {
                if (UnityEngine.Random.value <= m_possibility)
                {
                    EventManager.Singleton.OnEventTrigger(this);
                }
            }
        }
    }

    public override void DoEvent()
    {
        List<OperationObject> objects = OperationObjectController.Singleton.OperationObjects;
        for (int i = 0; i < objects.Count; i++)
        {
            OperationObjectData data = objects[i].Data;
            if (data.State == OperationObjectState.Building && data.TargetType == OperationObjectBuildType.Stadium)
            {
                OperationObjectController.Singleton.UpdateLeftRoundCount(objects[i], 0);
                break;
            }
        }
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
