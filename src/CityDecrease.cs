/*
 * Raises an event when the city level has dropped since the previous turn end. The last seen level
 * is kept in a field that starts at 1, is refreshed at every turn end and is saved, so each drop
 * fires once.
 */
using UnityEngine;

internal class CityDecrease : Event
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
        if (gameInfoData.CityLevel < m_currentCityLevel)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
        // Refreshed after the check whether or not it fired. A fall from 3 to 2 triggers once; at
        // the next turn end the test is 2 < 2, so it stays quiet.
        m_currentCityLevel = gameInfoData.CityLevel;
    }

    public override void DoEvent()
    {
    }

    public override string GetDescription()
    {
        GameInfoData gameInfoData = Game.Singleton.Info;
        // Names the live level, which after a drop is the new, lower one.
        return string.Format(m_rawDescription, City.Singleton.GetName(gameInfoData.CityLevel));
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("CityDecrease");
        data.AddKeyInt("CityDecrease", "current_city_level", m_currentCityLevel);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentCityLevel = data.GetKeyInt("CityDecrease", "current_city_level");
    }
}
