using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shrinks the power influence range of selected build types for a few turns during a dry spell. At
/// each turn end whose next turn is in month 10, a roll plus a check that at least one affected
/// type has been built raises the event. DoEvent then stops further triggers, snapshots each type's
/// influence data and hooks a turn-begin handler. That handler shrinks the ranges once on its first
/// call, counts down, and on its last call restores the snapshots and re-enables the trigger. The
/// remaining count is saved, and OnLoad rebuilds the same listeners.
/// </summary>
internal class DrySeason : Event
{
    [SerializeField]
    private float m_possibility;
    [SerializeField]
    private OperationObjectBuildType[] m_effectBuildTypes;
    [SerializeField]
    private float m_powerDecreaseFactor;
    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// Turn-begin calls still to run. A value equal to m_effectRoundCount means the shrink has not
    /// been applied yet.
    /// </summary>
    private int m_currentEffectRoundCount = 0;

    [SerializeField]
    private int m_effectRoundCount = 3;

    /// <summary>
    /// Snapshots in the same order as m_effectBuildTypes, so index i restores type i; emptied when
    /// the effect ends.
    /// </summary>
    private List<OperationObjectTypeInfluenceData> m_originalTypeInfluenceDatas = new List<OperationObjectTypeInfluenceData>();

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
        int turnCount = Game.Singleton.TurnCount;
        GameUtil.Date date = GameUtil.GetDateByTurnCount(turnCount + 1);
        if (date.Month == 10 && Random.value <= m_possibility)
        {
            // Any one built type is enough, but a roll that passes with none of them built does
            // nothing.
            bool hasBuilt = false;
            for (int iEffectBuildType = 0; iEffectBuildType < m_effectBuildTypes.Length; iEffectBuildType++)
            {
                if (GameUtil.HasBuilt(m_effectBuildTypes[iEffectBuildType]))
                {
                    hasBuilt = true;
                    break;
                }
            }
            if (hasBuilt)
            {
                EventManager.Singleton.OnEventTrigger(this);
            }
        }
    }

    public override void DoEvent()
    {
        // Detaching the turn-end trigger means no second dry season can start while this one runs.
        OnDisabled();
        for (int iEffectBuildType = 0; iEffectBuildType < m_effectBuildTypes.Length; iEffectBuildType++)
        {
            OperationObjectTypeInfluenceData operationObjectTypeInfluenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(m_effectBuildTypes[iEffectBuildType]);
            m_originalTypeInfluenceDatas.Add(operationObjectTypeInfluenceData);
        }
        Game.Singleton.OnNextTurnBeginEvent += OnPowerRangeDecrease;
        // Starting at the full length marks the shrink as pending for OnPowerRangeDecrease.
        m_currentEffectRoundCount = m_effectRoundCount;
    }

    private void OnPowerRangeDecrease()
    {
        // True only on the first call after DoEvent. With a factor of 0.2, a range of 10 becomes
        // 8.
        if (m_currentEffectRoundCount >= m_effectRoundCount)
        {
            for (int iTypeInfluenceData = 0; iTypeInfluenceData < m_effectBuildTypes.Length; iTypeInfluenceData++)
            {
                OperationObjectTypeInfluenceData typeInfluenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(m_effectBuildTypes[iTypeInfluenceData]);
                typeInfluenceData.PowerInfluenceRange *= (1.0f - m_powerDecreaseFactor);
                OperationObjectTypeData.Singleton.SetTypeInfluenceData(m_effectBuildTypes[iTypeInfluenceData], typeInfluenceData);
            }
        }

        m_currentEffectRoundCount--;
        // With the default 3, the ranges are shrunk on the first turn begin and restored on the
        // third.
        if (m_currentEffectRoundCount <= 0)
        {
            for (int iTypeInfluenceData = 0; iTypeInfluenceData < m_effectBuildTypes.Length; iTypeInfluenceData++)
            {
                OperationObjectTypeData.Singleton.SetTypeInfluenceData(m_effectBuildTypes[iTypeInfluenceData], m_originalTypeInfluenceDatas[iTypeInfluenceData]);
            }
            // Cleared so the next dry season's snapshots start again at index 0 and stay aligned
            // with the type array.
            m_originalTypeInfluenceDatas.Clear();

            // Swapping the listeners back makes the month-10 check active again for later years.
            Game.Singleton.OnNextTurnBeginEvent -= OnPowerRangeDecrease;
            OnEnabled();
        }
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("DrySeason");
        data.AddKeyInt("DrySeason", "current_effect_round_count", m_currentEffectRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentEffectRoundCount = data.GetKeyInt("DrySeason", "current_effect_round_count");
        // A positive saved count means the effect was running, so the snapshots and the turn-begin
        // handler are rebuilt as DoEvent would.
        if (m_currentEffectRoundCount > 0)
        {
            OnDisabled();
            for (int iEffectBuildType = 0; iEffectBuildType < m_effectBuildTypes.Length; iEffectBuildType++)
            {
                OperationObjectTypeInfluenceData operationObjectTypeInfluenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(m_effectBuildTypes[iEffectBuildType]);
                m_originalTypeInfluenceDatas.Add(operationObjectTypeInfluenceData);
            }
            Game.Singleton.OnNextTurnBeginEvent += OnPowerRangeDecrease;

            // A count below the full length means OnPowerRangeDecrease made its single shrink
            // before the save and will not repeat it, so the shrink is applied here. The snapshots
            // above are taken first, so the end of the effect restores the ranges as they were
            // read at load.
            if (m_currentEffectRoundCount < m_effectRoundCount)
            {
                for (int iTypeInfluenceData = 0; iTypeInfluenceData < m_effectBuildTypes.Length; iTypeInfluenceData++)
                {
                    OperationObjectTypeInfluenceData typeInfluenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(m_effectBuildTypes[iTypeInfluenceData]);
                    typeInfluenceData.PowerInfluenceRange *= (1.0f - m_powerDecreaseFactor);
                    OperationObjectTypeData.Singleton.SetTypeInfluenceData(m_effectBuildTypes[iTypeInfluenceData], typeInfluenceData);
                }
            }
        }
    }
}
