/*
 * Plain property bags with no logic: per-type influence and money figures, build costs and limits,
 * overriding build costs, and per-building influence. Parameterless constructors leave every
 * number at zero and every flag false, so unset entries read as zero cost and unavailable.
 */
using UnityEngine;

internal class OperationObjectTypeInfluenceData
{
    public OperationObjectTypeInfluenceData()
    {
    }

    /// <summary>
    /// A Vector2 pair of values. Nothing in these classes fixes which component is which or keeps
    /// them ordered.
    /// </summary>
    public Vector2 PowerInfluenceRange
    {
        get;
        set;
    }

    public float TourismInfluence
    {
        get;
        set;
    }

    public float PollutionInfluence
    {
        get;
        set;
    }

    public float MoneyCost
    {
        get;
        set;
    }

    public float MoneyEarn
    {
        get;
        set;
    }

    public int CoalInfluence
    {
        get;
        set;
    }

    public int GasInfluence
    {
        get;
        set;
    }
}

internal class OperationObjectTypeBuildData
{
    public OperationObjectTypeBuildData()
    {
    }

    public float MoneyCost
    {
        get;
        set;
    }

    public int RoundCost
    {
        get;
        set;
    }

    public int CleanupCount
    {
        get;
        set;
    }

    public bool NeedCoal
    {
        get;
        set;
    }

    public bool NeedGas
    {
        get;
        set;
    }

    public int MaxNum
    {
        get;
        set;
    }

    /// <summary>
    /// Defaults to false, so a build entry is unavailable unless set.
    /// </summary>
    public bool Available
    {
        get;
        set;
    }
}

/// <summary>
/// Holds only the two replacement figures, with no link to the type whose costs they replace.
/// </summary>
internal class OperationObjectBuildOverrideCostData
{
    public OperationObjectBuildOverrideCostData()
    {
    }

    public float OverrideBuildMoneyCost
    {
        get;
        set;
    }

    public int OverrideBuildRoundCost
    {
        get;
        set;
    }
}

internal class OperationObjectBuildingInfluenceData
{
    public OperationObjectBuildingInfluenceData()
    {
    }

    public float TourismInfluence
    {
        get;
        set;
    }

    public float PollutionInfluence
    {
        get;
        set;
    }
}
