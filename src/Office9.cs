/*
 * Unlocks Office card 9 whenever a game is won, with no further condition. The win listener passes
 * this card to EventManager.RequestEventTrigger, and DoEvent enables card Office 9.
 */
using UnityEngine;

/// <summary>
/// 办公室卡牌：到达游戏终点后获得“自行车”
/// </summary>
class Office9 : CardEvent
{
    [SerializeField]
    private string m_rawDescription;
    #region 覆写

    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        Game.Singleton.OnGameWinEvent += OnGameWinEvent;
    }

    /// <summary>
    /// 相关触发器取消启用时会被调用，不严格要求只能取消监听一次
    /// </summary>
    public override void OnDisabled()
    {
        Game.Singleton.OnGameWinEvent -= OnGameWinEvent;
    }

    public override void DoEvent()
    {
        // Same type and number that IsCardEnabled asks CardManager about.
        CardManager.Singleton.EnableCard(CardType.Office, 9);
    }
    
    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Office, 9);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Office, 9);
    }
    #region 私有
    private void OnGameWinEvent()
    {
        // No score is checked, so every win while the listener is attached reaches this call.
        EventManager.Singleton.RequestEventTrigger(this);
    }
    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
    #endregion
}
