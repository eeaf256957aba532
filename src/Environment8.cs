/*
 * Unlocks Environment card 8 when a game is won with a happiness score at or above a configured
 * threshold. OnEnabled and OnDisabled attach and detach the win listener. The listener hands this
 * card to EventManager, and DoEvent enables card Environment 8.
 */
using UnityEngine;

/// <summary>
/// 环境卡牌：幸福分数达到阈值时获胜获得“江南水乡”
/// </summary>
class Environment8 : CardEvent
{
    /// <summary>
    /// Inclusive lower bound: at 300, a win at happiness 300 passes and 299 does not. Left at int's
    /// default of 0, any non-negative score passes.
    /// </summary>
    [SerializeField]
    private int m_happinessScoreThreshold;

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
        CardManager.Singleton.EnableCard(CardType.Environment, 8);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Environment, 8);
        // The card's name fills the {0} slot of the serialized template.
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Environment, 8);
    }
    #region 私有
    /// <summary>
    /// 游戏胜利后的回调
    /// </summary>
    private void OnGameWinEvent()
    {
        if (GameScore.Singleton.HappinessScore >= m_happinessScoreThreshold)
        {
            EventManager.Singleton.OnEventTrigger(this);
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
