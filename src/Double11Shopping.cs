/*
 * At each turn begin, when the next turn falls in month 11, rolls for a one-off change to the
 * power cost factor. A successful roll hands the event to the event manager. Nothing is stored, so
 * save and load are empty.
 */
using UnityEngine;

internal class Double11Shopping : Event
{
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private float m_powerCostFactor;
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
        // The month test comes first, so Random.value is only drawn on eligible turns.
        if (date.Month == 11 && Random.value <= m_possibility)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
        // The configured factor is passed unchanged; its sign decides the direction of the change.
        Game.Singleton.UpdatePowerCostFactor(m_powerCostFactor);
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
