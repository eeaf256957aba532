using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 霾天气：
/// 
/// 触发日历内随机事件
/// </summary>
class HazeWeather : Event
{
    [SerializeField]
    private float m_pollutionThreshold;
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
        int current_turn_count = Game.Singleton.TurnCount;
        GameUtil.Date next_date = GameUtil.GetDateByTurnCount(current_turn_count + 1);
        if (next_date.Month == 11)
        {
            GameInfoData info = Game.Singleton.Info;
            if (info.Pollution > m_pollutionThreshold)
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
