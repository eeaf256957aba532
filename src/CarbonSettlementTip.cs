/*
 * Shows a market tip with the carbon count for the current city level at the end of any turn whose
 * following turn lands in month 1. It calls DoEvent directly instead of going through the event
 * manager, and it keeps no state.
 */
using UnityEngine;

internal class CarbonSettlementTip : Event
{
    [SerializeField]
    private string m_rawDescription;

    public override void OnEnabled()
    {
        Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
    }

    public override void OnDisabled()
    {
        Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
    }

    private void OnNextTurnEndEvent()
    {
        int turnCount = Game.Singleton.TurnCount;
        // Adding 1 looks at the date of the coming turn, unlike CarbonSettlement, which checks the
        // current turn in its post step.
        GameUtil.Date date = GameUtil.GetDateByTurnCount(turnCount + 1);
        if (date.Month == 1)
        {
            DoEvent();
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.RequestTipMessage(GetDescription(), OperationObjectBaseConfirmUI.IndicatorType.Market);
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
