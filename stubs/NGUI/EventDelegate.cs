// Replacement for NGUI widgets: EventDelegate, the callback entry of the widgets' event lists
// (UIButton.onClick, UIToggle.onChange, ...). It runs a plain delegate, or the method named in the
// inspector on a target component, found by reflection at any access level.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Live delegates are kept out of the object, as the engine does not serialize them: a copy
    /// made by Instantiate keeps only the target and method name (remapped to the copied component).</summary>
    static readonly ConditionalWeakTable<EventDelegate, Callback> s_callbacks = new ConditionalWeakTable<EventDelegate, Callback>();

    [SerializeField]
    MonoBehaviour m_target;
    [SerializeField]
    string m_methodName;

    public EventDelegate() { }

    /// <summary>A method group or an anonymous delegate. A method of a component also keeps its target
    /// and name, so that copies of the component call their own method.</summary>
    public EventDelegate(Callback call)
    {
        if (call == null)
        {
            return;
        }
        s_callbacks.AddOrUpdate(this, call);
        MonoBehaviour target = call.Target as MonoBehaviour;
        if (!ReferenceEquals(target, null))
        {
            m_target = target;
            m_methodName = call.Method.Name;
        }
    }

    /// <summary>The inspector form: calls the named method of the target.</summary>
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_methodName = methodName;
    }

    Callback LiveCallback
    {
        get
        {
            Callback call;
            return s_callbacks.TryGetValue(this, out call) ? call : null;
        }
    }

    /// <summary>Runs the delegate; false when there is nothing to run (no method, or a destroyed target).</summary>
    public bool Execute()
    {
        Callback call = LiveCallback;
        if (call != null)
        {
            call();
            return true;
        }
        if (m_target == null || string.IsNullOrEmpty(m_methodName))
        {
            return false;
        }
        MethodInfo method = FindMethod(m_target.GetType(), m_methodName);
        if (method == null)
        {
            Debug.LogError("Could not find method '" + m_methodName + "' on " + m_target.GetType());
            return false;
        }
        try
        {
            method.Invoke(m_target, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
        }
        return true;
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(AnyInstance))
            {
                if (m.Name == name && m.GetParameters().Length == 0)
                {
                    return m;
                }
            }
        }
        return null;
    }

    bool Matches(Callback call)
    {
        Callback live = LiveCallback;
        if (live != null)
        {
            return live == call;
        }
        return !ReferenceEquals(m_target, null) && ReferenceEquals(m_target, call.Target) && m_methodName == call.Method.Name;
    }

    /// <summary>Runs every entry of the list, in order; entries added or removed meanwhile wait for the next run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Adds the callback unless the list already has it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Matches(callback))
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>Makes the callback the only entry of the list.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
