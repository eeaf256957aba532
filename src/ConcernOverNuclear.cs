/*
 * Lowers the happiness factor once, the first time a nuclear plant finishes building. The
 * build-end handler checks the build type and a one-shot flag, raises the event and clears the
 * flag. The flag is saved, so a reloaded game that already had the event does not fire it again.
 */
using UnityEngine;

internal class ConcernOverNuclear : Event
{
    [SerializeField]
    private float m_happinessDecreaseFactor;
    [SerializeField]
    private string m_rawDescription;

    private bool m_shouldTrigger = true;

    public override void OnEnabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildEnd += OnOperationObjectBuildEnd;
    }

    public override void OnDisabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildEnd -= OnOperationObjectBuildEnd;
    }

    private void OnOperationObjectBuildEnd(OperationObject operationObject)
    {
        OperationObjectData operationObjectData = operationObject.Data;
        // Other build types are ignored, and so is every nuclear plant after the first.
        if (operationObjectData.BuildType == OperationObjectBuildType.NuclearPlant && m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this);
            m_shouldTrigger = false;
        }
    }

    public override void DoEvent()
    {
        // Negated so that a positive configured factor such as 0.1 is passed as -0.1.
        Game.Singleton.UpdateHappinessFactor(-m_happinessDecreaseFactor);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("ConcernOverNuclear");
        data.AddKeyBool("ConcernOverNuclear", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_shouldTrigger = data.GetKeyBool("ConcernOverNuclear", "should_trigger");
    }
}
