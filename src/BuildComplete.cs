/*
 * Announces each finished construction. When the operation object controller reports a build end,
 * the object's build type is turned into its display name and kept, and then the event is raised.
 * DoEvent changes nothing; the kept name only feeds the description.
 */
using UnityEngine;

internal class BuildComplete : Event
{
    [SerializeField]
    private string m_rawDescription;

    private string m_buildTypeName;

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
        OperationObjectBuildType buildType = operationObjectData.BuildType;
        // Set before OnEventTrigger so the name is already there when GetDescription fills the {0}
        // placeholder of the raw description.
        m_buildTypeName = OperationObjectTextData.Singleton.GetNameText(buildType);
        EventManager.Singleton.OnEventTrigger(this);
    }

    public override void DoEvent()
    {
    }

    public override string GetDescription()
    {
        return string.Format(m_rawDescription, m_buildTypeName);
    }

    public override void OnSave(ConfigDataContainer data)
    {
    }

    public override void OnLoad(ConfigDataContainer data)
    {
    }
}
