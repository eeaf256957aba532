/*
 * Unlocks Garbage card 7 when a building whose BuildType is NationalPark finishes construction.
 * The listener is on OperationObjectController's build-end event, so a park counts only after its
 * build completes, not when it starts.
 */
using UnityEngine;

/// <summary>
/// 垃圾场卡牌：解锁国家公园后获得“国家公园垃圾回收中心”
/// </summary>
class Garbage7 : CardEvent
{
    [SerializeField]
    private string m_rawDescription;

    #region 覆写

    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildEnd += OnOperationObjectBuildEnd; 

    }

    /// <summary>
    /// 相关触发器取消启用时会被调用，不严格要求只能取消监听一次
    /// </summary>
    public override void OnDisabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildEnd -= OnOperationObjectBuildEnd; 

    }

    public override void DoEvent()
    {
        // Enables the same type and number that IsCardEnabled checks.
        CardManager.Singleton.EnableCard(CardType.Garbage, 7);
    }
    
    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Garbage, 7);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Garbage, 7);
    }
    #region 私有
    private void OnOperationObjectBuildEnd(OperationObject operationObject)
    {
        // Only the finished object's BuildType is compared; every other build type leaves the card
        // untouched.
        OperationObjectData data = operationObject.Data;
        if (data.BuildType == OperationObjectBuildType.NationalPark)
        {
            EventManager.Singleton.OnEventTrigger(this); 
        }
    }
    /// <summary>
    /// Each build is judged as it ends, so no state carries between turns or saves.
    /// </summary>
    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
    #endregion
}
