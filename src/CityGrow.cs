/*
 * Raises an event when the city level has climbed since the previous turn end. The last seen level
 * starts at 1, is overwritten at every turn end and is persisted so a reload compares against the
 * right level.
 */
using UnityEngine;

internal class CityGrow : Event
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
            EventManager.Singleton.OnEventTrigger(this);
        }
        m_currentCityLevel = gameInfoData.CityLevel;
    }

    public override void DoEvent()
    {
    }

    public override string GetDescription()
    {
        GameInfoData gameInfoData = Game.Singleton.Info;
        // Two placeholders: {0} takes the name of m_currentCityLevel, which OnNextTurnEndEvent
        // overwrites with the live level right after raising the event, and {1} takes the live
        // level's name.
        return string.Format(m_rawDescription, City.Singleton.GetName(m_currentCityLevel), City.Singleton.GetName(gameInfoData.CityLevel));
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("CityGrow");
        data.AddKeyInt("CityGrow", "current_city_level", m_currentCityLevel);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentCityLevel = data.GetKeyInt("CityGrow", "current_city_level");
    }
}
