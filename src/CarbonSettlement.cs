/*
 * Raises the carbon settlement event after each turn's post step whenever the current turn's date
 * is in month 1. The description is built when it is read, using the carbon count the carbon
 * manager gives for the city level at that moment. DoEvent changes nothing, and nothing is saved.
 */
using UnityEngine;

internal class CarbonSettlement : Event
{
    [SerializeField]
    private string m_rawDescription;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnPostEvent += OnNextTurnPostEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnPostEvent -= OnNextTurnPostEvent;
    }

    private void OnNextTurnPostEvent()
    {
        int turnCount = Game.Singleton.TurnCount;
        // Uses the current turn count, not turn count + 1 as the turn-begin and turn-end checks in
        // the other events do.
        GameUtil.Date date = GameUtil.GetDateByTurnCount(turnCount);
        if (date.Month == 1)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
    }

    public override string GetDescription()
    {
        GameInfoData gameInfoData = Game.Singleton.Info;
        int carbonCount = CarbonManager.Singleton.GetCityLevelCarbonCount(gameInfoData.CityLevel);
        return string.Format(m_rawDescription, carbonCount);
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
