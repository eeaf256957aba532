/*
 * Applies a happiness bonus each time an amusement park finishes building, then keeps applying it
 * at the start of the following turns for a fixed span. While the span runs, the build listener is
 * removed so further park completions are ignored until it ends. The turn-begin listener counts
 * down the remaining rounds, and that count is saved so a reload resumes the span.
 */
using UnityEngine;

internal class DisneyAmusementPark : Event
{
    [SerializeField]
    private float m_happinessIncreaseFactor;
    [SerializeField]
    private string m_rawDescription;

    /// <summary>
    /// Turn-begin applications still to come; 0 means no bonus is running.
    /// </summary>
    private int m_currentEffectRoundCount = 0;

    [SerializeField]
    private int m_effectRoundCount = 3;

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
        if (operationObjectData.BuildType == OperationObjectBuildType.AmusementPark)
        {
            EventManager.Singleton.OnEventTrigger(this);
            // Here OnDisabled only detaches the build-end listener; OnEnabled reattaches it when
            // the span ends.
            OnDisabled();
            Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
            // One less than the span: with the default 3 the count is 2, giving two turn-begin
            // applications after the trigger. The span must be at least 2 for the assert in
            // OnNextTurnBeginEvent to hold.
            m_currentEffectRoundCount = m_effectRoundCount - 1;
        }
    }

    private void OnNextTurnBeginEvent()
    {
        AssertUtil.Assert(m_currentEffectRoundCount > 0);

        DoEvent();
        // The count is decremented after applying, so the call that brings it to 0 still applies
        // the bonus and then swaps the listeners back.
        m_currentEffectRoundCount--;
        if (m_currentEffectRoundCount <= 0)
        {
            Game.Singleton.OnNextTurnBeginEvent -= OnNextTurnBeginEvent;
            OnEnabled();
        }
    }

    public override void DoEvent()
    {
        Game.Singleton.UpdateHappinessFactor(m_happinessIncreaseFactor);
    }

    public override string GetDescription()
    {
        return m_rawDescription;
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("DisneyAmusementPark");
        data.AddKeyInt("DisneyAmusementPark", "current_effect_round_count", m_currentEffectRoundCount);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_currentEffectRoundCount = data.GetKeyInt("DisneyAmusementPark", "current_effect_round_count");
        // A bonus still running swaps the listeners again, as the trigger did.
        if (m_currentEffectRoundCount > 0)
        {
            OnDisabled();
            Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
        }
    }
}
