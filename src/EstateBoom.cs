using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 地产泡沫：
/// 
/// 回合发生随机事件
/// </summary>
class EstateBoom : Event
{
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_money;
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
        if (Random.value <= m_possibility)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.EarnMoney(m_money);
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
