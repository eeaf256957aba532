using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// At each turn end with happiness below a threshold, rolls a chance to raise a noise complaint.
/// Its effect walks every operation object in the controller's list and passes each one the value 1
/// plus the delay factor to UpdateLeftRoundCount. No state is kept between turns.
/// </summary>
internal class ConstructionNoiseComplain : Event
{
    [SerializeField]
    private float m_happinessThreshold;
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private string m_rawDescription;
    [SerializeField]
    private float m_constructDelayFactor;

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
        // Both conditions must hold: low happiness alone does not trigger. Because the roll is
        // inclusive, a possibility of 1 always triggers once happiness is below the threshold.
        if (gameInfoData.Happiness < m_happinessThreshold && Random.value <= m_possibility)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
        List<OperationObject> operationObjects = OperationObjectController.Singleton.OperationObjects;
        for (int iOperationObject = 0; iOperationObject < operationObjects.Count; iOperationObject++)
        {
            OperationObject operationObject = operationObjects[iOperationObject];
            // With a delay factor of 0.5 the value passed is 1.5, the same for every object in the
            // list.
            OperationObjectController.Singleton.UpdateLeftRoundCount(operationObject, 1 + m_constructDelayFactor);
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
