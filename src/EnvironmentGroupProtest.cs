using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 环保团体抗议：
/// 
/// 条件：污染值高于某一个定值
/// </summary>
class EnvironmentGroupProtest : Event
{
    [SerializeField]
    private float m_pollutionThreshold;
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

    void OnNextTurnEndEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        if (info.Pollution > m_pollutionThreshold)
        {
            if (Random.value <= m_possibility)
            {
                EventManager.Singleton.OnEventTrigger(this);
            }
        }
    }

    public override void DoEvent()
    {
        List<OperationObject> operation_objects = OperationObjectController.Singleton.OperationObjects;
        for (int i = 0; i < operation_objects.Count; i++)
        {
            OperationObjectController.Singleton.UpdateLeftRoundCount(operation_objects[i], 1 + m_constructDelayFactor);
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
