/*
 * Unlocks Garbage card 5 when the cleanup of an operation object finishes. It listens to
 * OperationObjectController's cleanup-end event rather than the game win. Each such event passes
 * this card to EventManager.OnEventTrigger.
 */
using UnityEngine;

/// <summary>
/// 垃圾场卡牌：手动点击清理一个建筑时获得“对外开放的绿地”
/// </summary>
class Garbage5 : CardEvent
{
    [SerializeField]
    private string m_rawDescription;
    #region 覆写

    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        OperationObjectController.Singleton.OnOperationObjectCleanupEnd += OnOperationObjectCleanupEnd;
    }

    /// <summary>
    /// 相关触发器取消启用时会被调用，不严格要求只能取消监听一次
    /// </summary>
    public override void OnDisabled()
    {
        OperationObjectController.Singleton.OnOperationObjectCleanupEnd -= OnOperationObjectCleanupEnd;
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Garbage, 5);
    }
    
    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Garbage, 5);
        // The card name replaces {0} in the serialized template.
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Garbage, 5);
    }
    #region 私有
    /// <summary>
    /// The object argument is not inspected, so the cleanup of any object qualifies. Each finished
    /// cleanup calls OnEventTrigger again.
    /// </summary>
    private void OnOperationObjectCleanupEnd(OperationObject operationObject)
    {
        EventManager.Singleton.OnEventTrigger(this); 
    }
    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
    #endregion
}
