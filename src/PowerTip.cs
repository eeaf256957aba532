using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 电力提示：
/// 
/// 条件：电力产出不足电力消耗
/// </summary>
class PowerTip : Event
{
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
        GameInfoData info = Game.Singleton.Info;
        if (info.PowerProduct < info.PowerCost)
        {
            DoEvent();
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.RequestTipMessage(GetDescription(), OperationObjectBaseConfirmUI.IndicatorType.Event);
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
