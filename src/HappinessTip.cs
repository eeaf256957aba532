using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 享受提示：
/// 
/// 条件：当前幸福值低于某个定值
/// </summary>
class HappinessTip : Event
{
    [SerializeField]
    private string m_rawDescription;
    [SerializeField]
    private float m_happinessThreshold;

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
        if (info.Happiness < m_happinessThreshold)
        {
            DoEvent();
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.RequestTipMessage(GetDescription(), OperationObjectBaseConfirmUI.IndicatorType.News1);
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
