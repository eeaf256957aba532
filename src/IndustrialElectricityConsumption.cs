using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 工业用电增加：
/// 
/// 条件：当工业类型建筑数量超过某个定值
/// </summary>
class IndustrialElectricityConsumption : Event
{
    [SerializeField]
    private OperationObjectBuildType[] m_industrialTypes;
    [SerializeField]
    private int m_industrialCountThreshold;
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_powerCostFactor;
    [SerializeField]
    private string m_rawDescription;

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
        List<OperationObject> operation_objects = OperationObjectController.Singleton.OperationObjects;
        int industrial_count = 0;
        for (int i = 0; i < operation_objects.Count; i++)
        {
            OperationObjectData data = operation_objects[i].Data;
            if (IsIndustrialType(data.BuildType))
            {
                industrial_count++;
                if (industrial_count >= m_industrialCountThreshold)
                {
                    if (Random.value <= m_possibility)
                    {
                        EventManager.Singleton.OnEventTrigger(this);
                    }
                    return;
                }
            }
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.UpdatePowerCostFactor(m_powerCostFactor);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    bool IsIndustrialType(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_industrialTypes.Length; i++)
        {
            if (m_industrialTypes[i] == buildType)
            {
                return true;
            }
        }

        return false;
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
