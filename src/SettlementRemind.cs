using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 排放权用完时的玩家反馈
/// </summary>
class SettlementRemind : Event
{
    [SerializeField]
    private int m_remindCountThreshold;
    [SerializeField]
    private string m_rawDescription;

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
        int left_settlement = CarbonManager.Singleton.LeftSettlementCount;
        if (left_settlement <= m_remindCountThreshold)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
    }

    public override string GetDescription()
    {
        return string.Format(m_rawDescription, CarbonManager.Singleton.LeftSettlementCount);
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
