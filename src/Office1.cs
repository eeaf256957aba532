/*
 * Unlocks Office card 1 after pollution stays above a threshold for a set number of consecutive
 * turns. The turn-end listener keeps a running count in m_currentRoundCount. OnSave and OnLoad
 * store it under section Office1, so a streak survives a reload.
 */
using UnityEngine;

/// <summary>
/// 办公室卡牌：在污染＞1000的情况下连续4轮获得“垃圾筒”
/// </summary>
class Office1 : CardEvent
{
    [SerializeField]
    private float m_pollutionThreshold;

    [SerializeField]
    private int m_roundCountThreshold;

    [SerializeField]
    private string m_rawDescription;

    private int m_currentRoundCount;
    #region 覆写

    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
    }

    /// <summary>
    /// 相关触发器取消启用时会被调用，不严格要求只能取消监听一次
    /// </summary>
    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;

    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Office, 1);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Office, 1);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Office, 1);
    }
    #region 私有
    private void OnNextTurnEndEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        // Strictly greater: pollution equal to the threshold breaks the streak.
        if (info.Pollution > m_pollutionThreshold)
        {
            ++m_currentRoundCount;
            // Example at 4: turns above the threshold count 1, 2, 3, 4. The fourth triggers and
            // resets the count to 0, so a fifth such turn starts a new streak at 1.
            if (m_currentRoundCount >= m_roundCountThreshold)
            {
                EventManager.Singleton.OnEventTrigger(this);
                m_currentRoundCount = 0;

            }
        }
        else
        {
            // Any turn at or below the threshold restarts the streak from zero.
            m_currentRoundCount = 0; 
        }
    }
    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("Office1");
        data.AddKeyInt("Office1", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentRoundCount = data.GetKeyInt("Office1", "current_round_count");
    }
    #endregion
}
