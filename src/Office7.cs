/*
 * Unlocks Office card 7 after power production stays below power cost for a set number of
 * consecutive turns. The turn-end listener tracks the streak in m_currentRoundCount. OnSave and
 * OnLoad store it under section Office7, so an unfinished streak survives a reload.
 */
using UnityEngine;

/// <summary>
/// 办公室卡牌：发电量小于用电量的情况下连续3轮获得“蹬脚踏车！伐木！种树！”
/// </summary>
class Office7 : CardEvent
{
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
        CardManager.Singleton.EnableCard(CardType.Office, 7);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Office, 7);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Office, 7);
    }
    #region 私有
    private void OnNextTurnEndEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        // Strictly less: production equal to cost counts as a break and resets the streak.
        if (info.PowerProduct < info.PowerCost)
        {
            ++m_currentRoundCount;
            // Example at 3: shortfall turns count 1, 2, 3. The third triggers and resets the count
            // to 0, so another 3 shortfall turns are needed to trigger again.
            if (m_currentRoundCount >= m_roundCountThreshold)
            {
                EventManager.Singleton.OnEventTrigger(this);
                m_currentRoundCount = 0;

            }
        }
        else
        {
            m_currentRoundCount = 0;
        }
    }
    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("Office7");
        data.AddKeyInt("Office7", "current_round_count", m_currentRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        // Must use the same section and key as OnSave.
        m_currentRoundCount = data.GetKeyInt("Office7", "current_round_count");
    }
    #endregion
}
