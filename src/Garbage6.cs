/*
 * Unlocks Garbage card 6 once the city level reaches a threshold, checked after each turn ends
 * instead of at a win. The turn-end listener reads Game.Singleton.Info and passes this card to
 * EventManager.OnEventTrigger on success.
 */
using UnityEngine;

/// <summary>
/// 垃圾场卡牌：当城市等级>6时获得“西二旗地区”
/// </summary>
class Garbage6 : CardEvent
{
    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// 6 applies unless a serialized value replaces it. The test is &gt;=, so a city at level 6
    /// already qualifies.
    /// </summary>
    [SerializeField]
    private int m_cityLevelThreshold = 6;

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
        CardManager.Singleton.EnableCard(CardType.Garbage, 6);
    }
    
    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Garbage, 6);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Garbage, 6);
    }
    #region 私有
    private void OnNextTurnEndEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        // The check repeats every turn, so each turn that ends at or above the threshold calls
        // OnEventTrigger again.
        if (info.CityLevel >= m_cityLevelThreshold)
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
