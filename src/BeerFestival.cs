/*
 * At the start of each turn, checks whether the following turn falls in month 6 and, if so, rolls
 * a chance to hand the event to the event manager. Its effect is a one-off change to the tourism
 * factor. No state is kept, so saving and loading do nothing.
 */
using UnityEngine;

internal class BeerFestival : Event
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

    private void OnNextTurnBeginEvent()
    {
        int turnCount = Game.Singleton.TurnCount;
        GameUtil.Date date = GameUtil.GetDateByTurnCount(turnCount + 1);
        // Random.value lies in [0, 1] and the test is inclusive, so a possibility of 1 always
        // fires in month 6, and 0.25 fires on about a quarter of those turns.
        if (date.Month == 6 && Random.value <= m_possibility)
        {
            EventManager.Singleton.OnEventTrigger(this);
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
