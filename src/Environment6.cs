/*
 * Enables Environment card 6 on a game win only if no build of a forbidden target type has ever
 * begun. It fires at once, not through the request pool.
 */
using System;
using UnityEngine;

class Environment6 : CardEvent
{
    [SerializeField]
    OperationObjectBuildType[] m_forbiddenBuildTypes;

    [SerializeField]
    String m_rawDescription;

    /// <summary>
    /// Starts true and only a forbidden build clears it, so one such build rules out the card
    /// unless a loaded save brings back true; saving it keeps the result across reloads.
    /// </summary>
    bool m_shouldTrigger = true;

    public override void OnEnabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildBegin += OnOperationObjectBuildBegin;
        Game.Singleton.OnGameWinEvent += OnGameWinEvent;
    }


    public override void OnDisabled()
    {
        OperationObjectController.Singleton.OnOperationObjectBuildBegin -= OnOperationObjectBuildBegin;
        Game.Singleton.OnGameWinEvent -= OnGameWinEvent;
    }

    void OnOperationObjectBuildBegin(OperationObject operationObject)
    {
        OperationObjectData data = operationObject.Data;

        // With an empty forbidden list the flag is never cleared, so any win fires the event.
        for(int i = 0;i < m_forbiddenBuildTypes.Length; ++i)
        {
            if(data.TargetType == m_forbiddenBuildTypes[i])
            {
                // Stops at the first match, since the flag cannot turn back on here.
                m_shouldTrigger = false;
                break;
            }
        }
    }

    void OnGameWinEvent()
    {
        if(m_shouldTrigger)
        {
            EventManager.Singleton.OnEventTrigger(this);
        }
    }

    public override void DoEvent()
    {
        CardManager.Singleton.EnableCard(CardType.Environment, 6, true);
    }

    public override string GetDescription()
    {
        CardData data = CardDataManager.Singleton.GetCardData(CardType.Environment, 6);
        return string.Format(m_rawDescription, data.Name);
    }

    protected override bool IsCardEnabled()
    {
        return CardManager.Singleton.IsCardEnabled(CardType.Environment, 6);
    }

    public override void OnSave(ConfigDataContainer data)
    {
        data.AddSection("Environment6");
        data.AddKeyBool("Environment6", "should_trigger", m_shouldTrigger);
    }

    public override void OnLoad(ConfigDataContainer data)
    {
        m_shouldTrigger = data.GetKeyBool("Environment6", "should_trigger");
    }
}
