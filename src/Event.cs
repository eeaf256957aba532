/*
 * Base for game events. Awake copies the inspector event type and trigger type into public
 * properties, and Start registers with EventManager, which calls OnEnabled. Subclasses supply
 * subscription, effect, description and save hooks.
 */
using System;
using UnityEngine;


abstract class Event : MonoBehaviour, ISaveable
{
    [SerializeField]
    EventType m_eventType = EventType.News;

    [SerializeField]
    EventTriggerType m_triggerType;

    public EventType Type { get; protected set; }
    public EventTriggerType TriggerType { get; protected set; }

    protected void Awake()
    {
        Type = m_eventType;
        TriggerType = m_triggerType;
    }

    protected void Start()
    {
        EventManager.Singleton.AddEvent(this);
    }

    public abstract void OnEnabled();
    public abstract void OnDisabled();
    public abstract void DoEvent();
    public abstract String GetDescription();

    public abstract void OnSave(ConfigDataContainer data);
    public abstract void OnLoad(ConfigDataContainer data);
}
