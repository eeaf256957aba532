/*
 * Tracks every registered event and what fired this turn. An event fires at once through
 * OnEventTrigger, or it joins a pool through RequestEventTrigger that is drawn from at random
 * after a win. Each firing runs the effect, removes one-shot events and adds a UI entry and a
 * record. Records are cleared at turn pre and turned into indicators at turn post; saving packs
 * them into one string that OnLoad unpacks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


/// <summary>
/// Data handed to the event UI; Name is filled with the event type's name, not with a name of the
/// event itself.
/// </summary>
class EventData
{
    public EventType Type
    {
        get;
        set;
    }
    public string Name
    {
        get;
        set;
    }
    public string Description
    {
        get;
        set;
    }
}

class EventManager : MonoBehaviour, ISaveable
{
    [SerializeField]
    GameEventUI m_eventUI;

    List<Event> m_currentEvents = new List<Event>();

    /// <summary>
    /// Events taken out by RemoveEvent stay here, so records of one-shot events that already fired
    /// can still be found by name.
    /// </summary>
    List<Event> m_removedEvents = new List<Event>();

    /// <summary>
    /// One record per firing this turn; Name holds the event's ToString value, which GetEventByName
    /// matches.
    /// </summary>
    List<EventInfo> m_currentTriggeredEventInfos = new List<EventInfo>();

    /// <summary>
    /// Upper limit on how many requested events fire after one win.
    /// </summary>
    [SerializeField]
    int m_requestTriggerEventCountThreshold = 3;
    List<Event> m_requestEvents = new List<Event>();

    class EventInfo
    {
        public EventInfo(string name, string desc)
        {
            Name = name;
            Desc = desc;
        }

        public string Name { get; set; }
        public string Desc { get; set; }
    }

    public static EventManager Singleton { get; private set; }

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
    }

    void Start()
    {
        Game.Singleton.OnNextTurnPreEvent += OnNextTurnPreEvent;
        Game.Singleton.OnNextTurnPostEvent += OnNextTurnPostEvent;
        Game.Singleton.OnGameWinPostEvent += OnGameWinPostEvent;

        GameInfoData info = Game.Singleton.Info;
        m_eventUI.Data = info;
    }

    void OnNextTurnPreEvent()
    {
        m_eventUI.ClearEvents();
        m_currentTriggeredEventInfos.Clear();
    }

    void OnNextTurnPostEvent()
    {
        m_eventUI.Data = Game.Singleton.Info;

        // The UI object is active only around ResetEvents and ends hidden.
        m_eventUI.gameObject.SetActive(true);
        m_eventUI.ResetEvents();
        m_eventUI.gameObject.SetActive(false);

        UpdateIndicator();
    }

    void UpdateIndicator()
    {
        Game.Singleton.SetIndicator(GameMode.Event, m_currentTriggeredEventInfos.Count);
        
        // One slot for each EventType value 0 through 3; each record's name must resolve through
        // GetEventByName.
        int[] counts = new int[4];
        for (int i = 0; i < m_currentTriggeredEventInfos.Count; ++i)
        {
            Event ev = GetEventByName( m_currentTriggeredEventInfos[i].Name );
            counts[(int)ev.Type]++;
        }

        for (int i = 0; i < counts.Length; ++i)
        {
            m_eventUI.SetIndicator((EventType)i, counts[i]);
        }
    }

    /// <summary>
    /// Registering enables the event at once; adding the same event twice fails the assert.
    /// </summary>
    public void AddEvent(Event e)
    {
        AssertUtil.Assert(!m_currentEvents.Contains(e));
        m_currentEvents.Add(e);

        e.OnEnabled();
    }

    public void RemoveEvent(Event e)
    {
        AssertUtil.Assert(m_currentEvents.Contains(e));
        m_currentEvents.Remove(e);

        e.OnDisabled();
        m_removedEvents.Add(e);
    }

    public void OnEventTrigger(Event e)
    {
        AssertUtil.Assert(m_currentEvents.Contains(e));

        // DoEvent runs before a one-shot removal, and the record added afterwards still resolves
        // because the removed event stays in m_removedEvents.
        e.DoEvent();

        switch (e.TriggerType)
        {
            case EventTriggerType.Once:
                RemoveEvent(e);
                break;
            case EventTriggerType.Infinite:
                break;
        }

        m_eventUI.CreateEvent(new EventData { Type = e.Type,
                                              Name = e.Type.ToString(),
                                              Description = e.GetDescription() });

        m_currentTriggeredEventInfos.Add(new EventInfo(e.ToString(), e.GetDescription()));
    }

    public void RequestEventTrigger(Event e)
    {
        m_requestEvents.Add(e);
    }

    /// <summary>
    /// Draws without putting back: with 5 requests and the default limit of 3, three random ones
    /// fire and Clear drops the other two, so requests that were not picked do not carry over to
    /// the next win.
    /// </summary>
    void OnGameWinPostEvent()
    {
        int count = Mathf.Min(m_requestTriggerEventCountThreshold, m_requestEvents.Count);
        for(int i = 0;i < count;++i)
        {
            int idx = UnityEngine.Random.Range(0, m_requestEvents.Count);
            OnEventTrigger(m_requestEvents[idx]);

            m_requestEvents.RemoveAt(idx);
        }

        m_requestEvents.Clear();
    }

    /// <summary>
    /// Only showing zeroes the event indicator.
    /// </summary>
    public void ShowEventUI(bool show)
    {
        m_eventUI.gameObject.SetActive( show );
        if(show)
        {
            Game.Singleton.SetIndicator(GameMode.Event, 0);
        }
    }

    public void UpdateEventUI()
    {
        m_eventUI.Data = Game.Singleton.Info;
    }


    /// <summary>
    /// Packs the records as name|desc joined by ';', e.g. "A|x;B|y"; neither separator may appear
    /// in names or descriptions, or the split in OnLoad fails its assert. Only current events save
    /// their own state.
    /// </summary>
    public void OnSave(ConfigDataContainer data)
    {
        StringBuilder builder = new StringBuilder( string.Empty );
        data.AddSection("triggered_events");
        if (m_currentTriggeredEventInfos.Count > 0)
        {
            builder.Append(m_currentTriggeredEventInfos[0].Name);
            builder.Append('|');
            builder.Append(m_currentTriggeredEventInfos[0].Desc);
        }

        for (int i = 1; i < m_currentTriggeredEventInfos.Count; ++i)
        {
            builder.Append(";");
            builder.Append(m_currentTriggeredEventInfos[i].Name);
            builder.Append('|');
            builder.Append(m_currentTriggeredEventInfos[i].Desc);
        }

        data.AddKeyString("triggered_events", "events", builder.ToString());

        for (int i = 0; i < m_currentEvents.Count; ++i)
        {
            m_currentEvents[i].OnSave(data);
        }
    }

    /// <summary>
    /// Events restore their own state first. An empty string means no records and leaves the UI and
    /// indicator as they are. Each restored record's UI entry shows the saved description, not a
    /// new GetDescription result.
    /// </summary>
    public void OnLoad(ConfigDataContainer data)
    {
        for(int i = 0;i < m_currentEvents.Count; ++i)
        {
            m_currentEvents[i].OnLoad(data);
        }

        GameInfoData info = Game.Singleton.Info;
        m_eventUI.Data = info;

        string allEvents = data.GetKeyString("triggered_events", "events");
        if(allEvents != string.Empty)
        {
            string[] eventStrs = allEvents.Split(';');
            for(int i = 0;i < eventStrs.Length; ++i)
            {
                string[] pair = eventStrs[i].Split('|');
                AssertUtil.Assert(pair.Length == 2);

                m_currentTriggeredEventInfos.Add(new EventInfo(pair[0], pair[1]));
            }

            for (int i = 0; i < m_currentTriggeredEventInfos.Count; ++i)
            {
                Event e = GetEventByName(m_currentTriggeredEventInfos[i].Name);

                AssertUtil.Assert(e != null);

                m_eventUI.CreateEvent(new EventData
                {
                    Type = e.Type,
                    Name = e.Type.ToString(),
                    Description = m_currentTriggeredEventInfos[i].Desc,
                });
            }

            UpdateIndicator();
        }
    }

    /// <summary>
    /// Searches current events first, then removed ones, comparing ToString values; returns null
    /// when neither list has the name.
    /// </summary>
    Event GetEventByName(string eventName)
    {
        for(int i = 0;i < m_currentEvents.Count; ++i)
        {
            if((m_currentEvents[i].ToString() == eventName))
            {
                return m_currentEvents[i];
            }
        }

        for (int i = 0; i < m_removedEvents.Count; ++i)
        {
            if ((m_removedEvents[i].ToString() == eventName))
            {
                return m_removedEvents[i];
            }
        }

        return null;
    }
}
