/*
 * Holds the mutable per-object state (types, state, remaining counts, prospect and cleanup flags,
 * resource and power values), which OperationObject stores as a private copy. The helper classes
 * turn names into enum values by case-insensitive comparison, falling back to a default value when
 * nothing matches.
 */
using UnityEngine;

internal class OperationObjectData
{
    public OperationObjectData()
    {
    }

    /// <summary>
    /// Copies every property one by one. A property added to the class must also be added here, or
    /// the Data getter and setter of OperationObject will silently drop it.
    /// </summary>
    public OperationObjectData(OperationObjectData data)
    {
        this.BaseType = data.BaseType;
        this.BuildType = data.BuildType;
        this.State = data.State;
        this.TargetType = data.TargetType;
        this.LeftRoundCount = data.LeftRoundCount;
        this.LeftWoodCount = data.LeftWoodCount;
        this.HasProspected = data.HasProspected;
        this.ShouldCleanup = data.ShouldCleanup;

        this.ResourceType = data.ResourceType;
        this.LeftResourceCount = data.LeftResourceCount;

        this.CurrentPowerInfluence = data.CurrentPowerInfluence;
    }

    public OperationObjectBaseType BaseType
    {
        get;
        set;
    }

    public OperationObjectBuildType BuildType
    {
        get;
        set;
    }

    public OperationObjectState State
    {
        get;
        set;
    }

    public OperationObjectBuildType TargetType
    {
        get;
        set;
    }

    public int LeftRoundCount
    {
        get;
        set;
    }

    public int LeftWoodCount
    {
        get;
        set;
    }

    public bool HasProspected
    {
        get;
        set;
    }

    public bool ShouldCleanup
    {
        get;
        set;
    }

    public OperationObjectResourceType ResourceType
    {
        get;
        set;
    }

    public int LeftResourceCount
    {
        get;
        set;
    }

    public float CurrentPowerInfluence
    {
        get;
        set;
    }
}

internal static class OperationObjectTypeHelper
{
    /// <summary>
    /// Tries only integer values 0 to 9, comparing each value's ToString to the input ignoring
    /// case. For a value with no named member, ToString yields its digits, so an input such as "3"
    /// can also match. Returns Unknown when nothing matches.
    /// </summary>
    public static OperationObjectBaseType ParseBaseType(string typeName)
    {
        int baseTypeCount = 10;
        for (int i = 0; i < baseTypeCount; i++)
        {
            int ret = string.Compare(((OperationObjectBaseType)i).ToString(), typeName, true);
            if (ret == 0)
            {
                return (OperationObjectBaseType)i;
            }
        }
        return OperationObjectBaseType.Unknown;
    }

    /// <summary>
    /// Same scan over integer values 0 to 64, returning None when nothing matches.
    /// </summary>
    public static OperationObjectBuildType ParseBuildType(string typeName)
    {
        int baseTypeCount = 65;
        for (int i = 0; i < baseTypeCount; i++)
        {
            int ret = string.Compare(((OperationObjectBuildType)i).ToString(), typeName, true);
            if (ret == 0)
            {
                return (OperationObjectBuildType)i;
            }
        }
        return OperationObjectBuildType.None;
    }
}

internal static class OperationObjectStateHelper
{
    /// <summary>
    /// Same scan over integer values 0 to 5, returning None when nothing matches.
    /// </summary>
    public static OperationObjectState ParseStateType(string stateString)
    {
        int stateCount = 6;
        for (int i = 0; i < stateCount; i++)
        {
            if (string.Compare(stateString, ((OperationObjectState)i).ToString(), true) == 0)
            {
                return (OperationObjectState)i;
            }
        }
        return OperationObjectState.None;
    }
}

internal static class OperationObjectResourceTypeHelper
{
    /// <summary>
    /// Only "coal" and "gas", in any letter case, are recognised. Any other string, including null,
    /// gives None.
    /// </summary>
    public static OperationObjectResourceType ParseResourceType(string resourceString)
    {
        if (string.Compare(resourceString, "coal", true) == 0)
        {
            return OperationObjectResourceType.Coal;
        }
        else if (string.Compare(resourceString, "gas", true) == 0)
        {
            return OperationObjectResourceType.Gas;
        }
        return OperationObjectResourceType.None;
    }
}
