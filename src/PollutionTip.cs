using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 污染提示：
/// 
/// 条件：污染值超过某个定值
/// </summary>
class PollutionTip : Event
{
    [SerializeField]
    private string m_rawDescription;
    [SerializeField]
    private float m_pollutionThreshold;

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
            DoEvent();
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.RequestTipMessage(GetDescription(), OperationObjectBaseConfirmUI.IndicatorType.Env4);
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
