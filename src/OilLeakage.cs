using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 石油泄漏：
/// <para>旗舰海上天然气钻井平台的影响</para>
/// </summary>
class OilLeakage : Event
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
        if (GameUtil.HasBuilt(OperationObjectBuildType.GasPlatform))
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
