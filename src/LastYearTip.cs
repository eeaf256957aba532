using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 关卡完成剩余时间提示
/// </summary>
class LastYearTip : Event
{
    [SerializeField]
    private string m_rawDescription;
    [SerializeField]
    private int m_yearCount;
    [SerializeField]
    private int m_monthCount;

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
        GameUtil.Date date = GameUtil.GetDateByTurnCount(Game.Singleton.TurnCount + 1);
        if (date.Year == m_yearCount && date.Month == m_monthCount)
        {
            DoEvent();
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.RequestTipMessage(GetDescription(), OperationObjectBaseConfirmUI.IndicatorType.Info);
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
