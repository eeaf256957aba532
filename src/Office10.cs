/*
 * Unlocks Office card 10 when the city level reaches a threshold at the end of a turn. The
 * turn-end listener reads CityLevel from Game.Singleton.Info and passes this card to
 * EventManager.OnEventTrigger when it qualifies.
 */
using UnityEngine;

/// <summary>
/// 办公室卡牌：城市等级>10获得“稻田里的彩色灯”
/// </summary>
class Office10 : CardEvent
{
    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// Defaults to 10 unless a serialized value overrides it. With &gt;=, level 10 itself passes.
    /// </summary>
    [SerializeField]
    private int m_cityLevelThreshold = 10;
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
        CardManager.Singleton.EnableCard(CardType.Office, 10);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Office, 10);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Office, 10);
    }
    #region 私有
    private void OnNextTurnEndEvent()
    {
        GameInfoData info = Game.Singleton.Info;
        // Checked again on every turn end, so each qualifying turn makes another OnEventTrigger
        // call.
        if (info.CityLevel >= m_cityLevelThreshold)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }
    /// <summary>
    /// The level is read live from game info, so no state is saved.
    /// </summary>
    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
    #endregion
}
