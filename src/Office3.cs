/*
 * Unlocks Office card 3 after a carbon settlement leaves quota over. Two listeners share
 * m_shouldTrigger: CarbonManager's settlement event sets it, and the turn-end listener triggers
 * the card through EventManager.OnEventTrigger while it is set. The flag is saved under section
 * Office3.
 */
using UnityEngine;

/// <summary>
/// 办公室卡牌：在碳排放配额已返还的情况下，下一轮开始时获得“小型配额交易所”
/// </summary>
class Office3 : CardEvent
{
    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// Starts false. Nothing in this class sets it back to false, so only OnLoad can clear it.
    /// </summary>
    private bool m_shouldTrigger;
    #region 覆写

    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
        CarbonManager.Singleton.OnCarbonSettlement += OnCarbonSettlement; 
    }

    /// <summary>
    /// 相关触发器取消启用时会被调用，不严格要求只能取消监听一次
    /// </summary>
    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
        CarbonManager.Singleton.OnCarbonSettlement -= OnCarbonSettlement; 
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Office, 3);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Office, 3);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Office, 3);
    }
    #region 私有
    private void OnNextTurnEndEvent()
    {
        // Once the flag is set, every following turn end reaches this call again.
        if (m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this); 
        }
    }
    private void OnCarbonSettlement(int carbonLeft)
    {
        // Settlements with zero or negative carbon left leave the flag as it was. For example, 5
        // left sets it, while 0 does not.
        if (carbonLeft > 0)
        {
            m_shouldTrigger = true;
        }
    }
    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("Office3");
        data.AddKeyBool("Office3", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_shouldTrigger = data.GetKeyBool("Office3", "should_trigger");
    }
    #endregion
}
