/*
 * Unlocks Garbage card 9 on a win, but only if no building of a forbidden type was started during
 * the game. Two listeners share one flag: the build-begin listener clears m_shouldTrigger when a
 * forbidden TargetType appears, and the win listener reads it. The flag is written to and read
 * from save data, so a reloaded game keeps the result.
 */
using UnityEngine;

/// <summary>
/// 垃圾场卡牌：在没有建造发电厂、森林公园、理工学院、国家公园、 垃圾回收站-垃圾处理厂-垃圾填埋场 的情况下获胜获得“垃圾不落地”
/// </summary>
class Garbage9 : CardEvent
{
    [SerializeField]
    private OperationObjectBuildType[] m_forbiddenBuildTypes;

    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// Starts true and only moves to false in this class. Once it is cleared, no later event sets
    /// it back; only OnLoad can.
    /// </summary>
    private bool m_shouldTrigger = true;
    #region 覆写

    /// <summary>
    /// 相关触发器启用时会被调用，不严格要求只能添加事件一次
    /// </summary>
    public override void OnEnabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildBegin += OnOperationObjectBuildBegin;
        Game.Singleton.OnGameWinEvent += OnGameWinEvent;
    }

    /// <summary>
    /// 相关触发器取消启用时会被调用，不严格要求只能取消监听一次
    /// </summary>
    public override void OnDisabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildBegin -= OnOperationObjectBuildBegin;
        Game.Singleton.OnGameWinEvent -= OnGameWinEvent;
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Garbage, 9);
    }
    
    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Garbage, 9);
        return string.Format(m_rawDescription, data.Name);
    }

    #endregion
    /// <summary>
    /// 判定卡牌是否已经启用
    /// </summary>
    /// <returns></returns>
    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Garbage, 9);
    }
    #region 私有
    private void OnOperationObjectBuildBegin(OperationObject operationObject)
    {
        OperationObjectData data = operationObject.Data;
        // An empty list never clears the flag. The loop stops at the first match, since one match
        // settles the outcome.
        for (int i = 0; i < m_forbiddenBuildTypes.Length; ++i)
        {
            if (data.TargetType == m_forbiddenBuildTypes[i])
            {
                m_shouldTrigger = false;
                break; 
            }
        }
    }
    private void OnGameWinEvent()
    {
        if (m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }
    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("Garbage9");
        data.AddKeyBool("Garbage9", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        // Reads the key that OnSave writes, so the section and key names must match on both sides.
        m_shouldTrigger = data.GetKeyBool("Garbage9", "should_trigger");
    }
    #endregion
}
