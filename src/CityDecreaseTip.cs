/*
 * Pushes an info tip naming the new city level whenever the level has fallen since the previous
 * turn end. It calls DoEvent directly rather than raising an event. The previously seen level
 * starts at 1 and is saved under its own section, separate from CityDecrease's.
 */
using UnityEngine;

internal class CityDecreaseTip : Event
{
    [SerializeField]
    private string m_rawDescription;

    private int m_currentCityLevel = 1;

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
        GameInfoData gameInfoData = Game.Singleton.Info;
        // Only a fall counts; the level is then stored below, so the same lower value at the next
        // turn end shows no tip.
        if (gameInfoData.CityLevel < m_currentCityLevel)
        {
            DoEvent();
        }
        // Updated unconditionally so rises are tracked too; otherwise a later fall would be
        // compared against a stale level.
        m_currentCityLevel = gameInfoData.CityLevel;
    }

    public override void DoEvent()
    {
        Game.Singleton.RequestTipMessage(GetDescription(), OperationObjectBaseConfirmUI.IndicatorType.Info);
    }

    public override string GetDescription()
    {
        GameInfoData gameInfoData = Game.Singleton.Info;
        return string.Format(m_rawDescription, City.Singleton.GetName(gameInfoData.CityLevel));
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("CityDecreaseTip");
        data.AddKeyInt("CityDecreaseTip", "current_city_level", m_currentCityLevel);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentCityLevel = data.GetKeyInt("CityDecreaseTip", "current_city_level");
    }
}
