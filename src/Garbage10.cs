using UnityEngine;

/// <summary>
/// 垃圾场卡牌：最终分数为5000+后获得“垃圾填埋场”
/// </summary>
class Garbage10 : CardEvent
{
    /// <summary>
    /// Overall score needed at the moment of winning; the comparison is inclusive.
    /// </summary>
    [SerializeField]
    private int m_scoreThreshold;

    /// <summary>
    /// Format string for the description; {0} is replaced with the card's name.
    /// </summary>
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
        // The group and index must match GetDescription and IsCardEnabled.
        CardManager.Singleton.EnableCard(CardType.Garbage, 10);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Garbage, 10);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Garbage, 10);
    }
    #region 私有
    /// <summary>
    /// 游戏胜利后的回调
    /// </summary>
    private void OnGameWinEvent()
    {
        // The card is checked only on a win, so it needs no saved state.
        if (GameScore.Singleton.OverallScore >= m_scoreThreshold)
        {
            EventManager.Singleton.RequestEventTrigger(this);
        }
    }
    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
    #endregion
}
