/*
 * Unlocks tourist park construction once, at the first turn end where tourism is strictly above
 * the configured threshold. The flag that prevents a second unlock is saved and restored through
 * its own section, keeping the one-time behaviour across reloads.
 */
using UnityEngine;

internal class BuildTouristPark : Event
{
    [SerializeField]
    private float m_tourismThreshold;
    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// Cleared after the trigger; OnLoad replaces it with the stored value.
    /// </summary>
    private bool m_shouldTrigger = true;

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
        // Tourism equal to the threshold does not count; it must exceed it.
        if (gameInfoData.Tourism > m_tourismThreshold && m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this);
            m_shouldTrigger = false;
        }
    }

    public override void DoEvent()
    {
        OperationObjectTypeData.Singleton.EnableBuild(OperationObjectBuildType.TouristPark);
    }
    
    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("BuildTouristPark");
        data.AddKeyBool("BuildTouristPark", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        // The section and key strings must match OnSave exactly.
        m_shouldTrigger = data.GetKeyBool("BuildTouristPark", "should_trigger");
    }
}
