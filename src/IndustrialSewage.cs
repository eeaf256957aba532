using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 工业污水：
/// 
/// 随机发生的事件
/// </summary>
class IndustrialSewage : Event
{
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_pollutionIncreaseFactor;
    [SerializeField]
    private string m_rawDescription;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnBeginEvent -= OnNextTurnBeginEvent;
    }

    void OnNextTurnBeginEvent()
    {
        if (GameUtil.HasBuilt(OperationObjectBuildType.PaperMill))
        {
            if (Random.value <= m_possibility)
            {
                EventManager.Singleton.OnEventTrigger(this);
            }
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.UpdatePollutionFactor(m_pollutionIncreaseFactor);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
