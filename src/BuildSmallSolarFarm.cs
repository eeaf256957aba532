/*
 * Unlocks small solar farm construction once, at the end of the first turn in which the city level
 * reaches the threshold. The threshold defaults to 6 unless it is set in the inspector. The
 * one-shot flag is saved under its own section so a reload does not offer the unlock again.
 */
using UnityEngine;

internal class BuildSmallSolarFarm : Event
{
    [SerializeField]
    private string m_rawDescription;
    [SerializeField]
    private int m_cityLevelThreshold = 6;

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
        // The check is inclusive: with the default 6, reaching level 6 triggers. The flag is
        // cleared right away, so staying at or above that level has no further effect.
        if (gameInfoData.CityLevel >= m_cityLevelThreshold && m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this);
            m_shouldTrigger = false;
        }
    }

    public override void DoEvent()
    {
        OperationObjectTypeData.Singleton.EnableBuild(OperationObjectBuildType.SmallSolarFarm);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        // The section name doubles as the first argument of every key call here and in OnLoad; the
        // two must stay identical.
        data.AddSection("BuildSmallSolarFarm");
        data.AddKeyBool("BuildSmallSolarFarm", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_shouldTrigger = data.GetKeyBool("BuildSmallSolarFarm", "should_trigger");
    }
}
