/*
 * Unlocks Power card 4 when a game is won with a power score at or above a configured threshold.
 * The win listener compares GameScore.PowerScore and passes this card to
 * EventManager.OnEventTrigger. DoEvent enables card Power 4.
 */
using UnityEngine;

/// <summary>
/// 能源卡牌：能量分数＞1000时到达游戏终点后获得“自给自足”
/// </summary>
class Power4 : CardEvent
{
    /// <summary>
    /// Inclusive: at 1000, a power score of exactly 1000 already passes and 999 does not.
    /// </summary>
    [SerializeField]
    private int m_powerScoreThreshold;

    [SerializeField]
    private string m_rawDescription;
    #region 覆写
    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        // Detached in OnDisabled; while detached, wins are not checked.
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
        CardManager.Singleton.EnableCard(CardType.Power, 4);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Power, 4);
        return string.Format(m_rawDescription, data.Name);
    }
    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Power, 4);
    }
    #region 私有
    private void OnGameWinEvent()
    {
        if (GameScore.Singleton.PowerScore >= m_powerScoreThreshold)
        {
            EventManager.Singleton.OnEventTrigger(this); 
        }
    }
    /// <summary>
    /// The score is read at the win, so no state is saved.
    /// </summary>
    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
    #endregion
}
