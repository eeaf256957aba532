using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 酷热盛夏：
/// 
/// 触发日历内随机事件
/// </summary>
class HotSummer : Event
{
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_powerCostFactor;
    [SerializeField]
    private string m_rawDescription;
    [SerializeField]
    private int m_effectRoundCount = 3;

    private int m_currentEffectRoundCount;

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
        int current_turn_count = Game.Singleton.TurnCount;
        GameUtil.Date next_date = GameUtil.GetDateByTurnCount(current_turn_count + 1);
        if (next_date.Month == 7)
        {
            if (Random.value <= m_possibility)
            {
                EventManager.Singleton.OnEventTrigger(this);
            }
        }
    }

    public override void DoEvent()
    {
        OnDisabled();
        Game.Singleton.OnNextTurnBeginEvent += OnPowerCostEffect;
        m_currentEffectRoundCount = m_effectRoundCount;
    }

    void OnPowerCostEffect()
    {
        Game.Singleton.UpdatePowerCostFactor(m_powerCostFactor);
        m_currentEffectRoundCount--;
        if (m_currentEffectRoundCount <= 0)
        {
            Game.Singleton.OnNextTurnBeginEvent -= OnPowerCostEffect;
            OnEnabled();
        }
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("HotSummer");
        data.AddKeyInt("HotSummer", "current_effect_round_count", m_currentEffectRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentEffectRoundCount = data.GetKeyInt("HotSummer", "current_effect_round_count");
        if (m_currentEffectRoundCount > 0)
        {
            OnDisabled();
            Game.Singleton.OnNextTurnBeginEvent += OnPowerCostEffect;
        }
    }
}
