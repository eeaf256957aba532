using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 价低提醒：
/// </summary>
class LowPriceRemind : Event
{
    [SerializeField]
    private int m_gapCountThreshold;
    [SerializeField]
    private float m_lowPriceThreshold;
    [SerializeField]
    private string m_rawDescription;

    private int m_currentGapCount;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnPostEvent += OnNextTurnPostEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnPostEvent -= OnNextTurnPostEvent;
    }

    void OnNextTurnPostEvent()
    {
        if (m_currentGapCount <= 0)
        {
            if (CarbonMarket.Singleton.CurrentBuyPrice <= m_lowPriceThreshold)
            {
                EventManager.Singleton.OnEventTrigger(this);
                m_currentGapCount = m_gapCountThreshold;
            }
        }
        else
        {
            m_currentGapCount--;
        }
    }

    public override void DoEvent()
    {
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("LowPriceRemind");
        data.AddKeyInt("LowPriceRemind", "current_gap_count", m_currentGapCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentGapCount = data.GetKeyInt("LowPriceRemind", "current_gap_count");
    }
}
