/*
 * Unlocks tidal plant construction the first time a turn ends with the city level at or above the
 * threshold, which defaults to 7. A one-shot flag stops repeats and is persisted under a section
 * named after the class.
 */
using UnityEngine;

internal class BuildTidalPlant : Event
{
    [SerializeField]
    private string m_rawDescription;
    [SerializeField]
    private int m_cityLevelThreshold = 7;

    /// <summary>
    /// True until the unlock fires; afterwards only a loaded save can change it.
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
        // A city that jumps past 7 in one turn still triggers, because the test is at-or-above,
        // not equality.
        if (gameInfoData.CityLevel >= m_cityLevelThreshold && m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this);
            m_shouldTrigger = false;
        }
    }

    public override void DoEvent()
    {
        OperationObjectTypeData.Singleton.EnableBuild(OperationObjectBuildType.TidalPlant);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("BuildTidalPlant");
        data.AddKeyBool("BuildTidalPlant", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        // Reads the key that OnSave wrote under the same section name.
        m_shouldTrigger = data.GetKeyBool("BuildTidalPlant", "should_trigger");
    }
}
