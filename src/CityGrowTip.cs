/*
 * Shows an info tip with the new city level's name whenever the level has risen since the previous
 * turn end. It invokes DoEvent itself instead of going through the event manager. The last seen
 * level starts at 1 and is saved with the game under this class's own section.
 */
using UnityEngine;

internal class CityGrowTip : Event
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
        if (gameInfoData.CityLevel > m_currentCityLevel)
        {
            DoEvent();
        }
        // Refreshed at every turn end, so a rise from 2 to 4 produces one tip, not two.
        m_currentCityLevel = gameInfoData.CityLevel;
    }

    public override void DoEvent()
    {
        Game.Singleton.RequestTipMessage(GetDescription(), OperationObjectBaseConfirmUI.IndicatorType.Info);
    }

    public override string GetDescription()
    {
        GameInfoData gameInfoData = Game.Singleton.Info;
        // Only one placeholder, filled with the live level's name.
        return string.Format(m_rawDescription, City.Singleton.GetName(gameInfoData.CityLevel));
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("CityGrowTip");
        data.AddKeyInt("CityGrowTip", "current_city_level", m_currentCityLevel);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentCityLevel = data.GetKeyInt("CityGrowTip", "current_city_level");
    }
}
