using UnityEngine;

#if UNITY_EDITOR
#endif // #if UNITY_EDITOR

/// <summary>
/// 电影拍摄：
/// 
/// 触发日历内随机事件
/// </summary>
class FilmShooting : Event
{
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_tourismIncreaseFactor;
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
        if (next_date.Month == 9)
        {
            if (Random.value <= m_possibility)
            {
                EventManager.Singleton.OnEventTrigger(this);
            }
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.UpdateTourismFactor(m_tourismIncreaseFactor);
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
