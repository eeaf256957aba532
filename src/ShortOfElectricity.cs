/*
 * An event that counts consecutive turn ends on which power cost exceeds power production, and
 * resets the count on any turn without a deficit. Once the count reaches the trigger value, each
 * turn end rolls the possibility; on success the event fires and the count restarts at zero.
 * Running it passes 1 plus the delay factor to UpdateLeftRoundCount for every operation object.
 * The count is saved and loaded, so a streak carries across a reload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

internal class ShortOfElectricity : Event
{
    [SerializeField]
    int m_triggerRoundCount;
    [SerializeField]
    float m_possibility;
    [SerializeField]
    string m_rawDescription;
    [SerializeField]
    float m_constructDelayFactor;

    int m_currentRoundCount;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnEndEvent += OnNextTurnEnd;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEnd;
    }

    void OnNextTurnEnd()
    {
        GameInfoData infoData = Game.Singleton.Info;
        float powerRemained = infoData.PowerProduct - infoData.PowerCost;
        if (powerRemained < 0)
        {
            m_currentRoundCount++;
        }
        else
        {
            m_currentRoundCount = 0;
        }

        // With a trigger count of 3, the roll starts on the third deficit turn in a row and
        // repeats on each further deficit turn until it succeeds.
        if (m_currentRoundCount >= m_triggerRoundCount)
        {
            if (UnityEngine.Random.value <= m_possibility)
            {
                EventManager.Singleton.OnEventTrigger(this);
                m_currentRoundCount = 0;
            }
        }
    }

    public override void DoEvent()
    {
        List<OperationObject> objects = OperationObjectController.Singleton.OperationObjects;
        for (int i = 0; i < objects.Count; i++)
        {
            OperationObjectController.Singleton.UpdateLeftRoundCount(objects[i], 1 + m_constructDelayFactor);
        }
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("ShortOfElectricity");
        data.AddKeyInt("ShortOfElectricity", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentRoundCount = data.GetKeyInt("ShortOfElectricity", "current_round_count");
    }
}
