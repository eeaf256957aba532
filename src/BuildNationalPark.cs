/*
 * Unlocks national park construction the first time tourism exceeds a configured threshold at the
 * end of a turn. A one-shot flag blocks any later trigger. The flag is written to and read from a
 * save section named after the class, so the unlock is offered once per game.
 */
using UnityEngine;

internal class BuildNationalPark : Event
{
    [SerializeField]
    private float m_tourismThreshold;
    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// Starts true and is only ever set false here; OnLoad overwrites it with the saved value.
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
        // The comparison is strict, so tourism exactly equal to the threshold does not trigger.
        if (gameInfoData.Tourism > m_tourismThreshold && m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this);
            m_shouldTrigger = false;
        }
    }

    public override void DoEvent()
    {
        OperationObjectTypeData.Singleton.EnableBuild(OperationObjectBuildType.NationalPark);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("BuildNationalPark");
        data.AddKeyBool("BuildNationalPark", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        // Must use the same section and key strings as OnSave, or the flag cannot be read back.
        m_shouldTrigger = data.GetKeyBool("BuildNationalPark", "should_trigger");
    }
}
