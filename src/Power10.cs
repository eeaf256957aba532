/*
 * Unlocks Power card 10 when enabling a card completes a whole card type other than Power.
 * CardManager's card-enable event drives the check. The listener reads the enabled card's type,
 * asks CardManager for that type's completeness, and passes this card to
 * EventManager.OnEventTrigger at full completeness.
 */
using UnityEngine;

/// <summary>
/// 能源卡牌：当前一个分类的卡牌全部启用时（除原子能卡牌），获得“发展的裂变”
/// </summary>
class Power10 : CardEvent
{
    [SerializeField]
    private string m_rawDescription;
    #region 覆写
    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        CardManager.Singleton.OnCardEnable += OnCardEnable;
    }

    /// <summary>
    /// 相关触发器取消启用时会被调用，不严格要求只能取消监听一次
    /// </summary>
    public override void OnDisabled()
    {
        CardManager.Singleton.OnCardEnable -= OnCardEnable;
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Power, 10);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Power, 10);
        return string.Format(m_rawDescription, data.Name);
    }
    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Power, 10);
    }
    #region 私有
    private void OnCardEnable(Card card)
    {
        CardData data = card.Data;
        // Enabling a Power card, including this card's own DoEvent, never runs the check.
        if (data.Type != CardType.Power)
        {
            float completeness = CardManager.Singleton.GetTypeCompleteness(data.Type);
            // Completeness is compared as a float: 1.0 or more triggers, while 0.9 does not.
            if (completeness >= 1.0f)
            {
                EventManager.Singleton.OnEventTrigger(this); 
            }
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
