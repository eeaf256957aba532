// Replacement for NGUI widgets: the controls that answer the pointer. The host delivers NGUI's
// messages to an object, as NGUI's camera does: a click is OnClick, a drag is OnDragStart, then
// OnDrag(Vector2 delta) for each move, then OnDragEnd. Controls run their event lists with their
// static `current` set to themselves for the time of the call.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField]
    string m_normalSprite = "";

    /// <summary>Whether a click does anything. Kept on the collider's enabled state when the button has
    /// a collider, otherwise on the component's enabled state.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                return col.enabled;
            }
            Collider2D col2D = GetComponent<Collider2D>();
            if (col2D != null)
            {
                return col2D.enabled;
            }
            return true;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            Collider2D col2D = GetComponent<Collider2D>();
            if (col != null)
            {
                col.enabled = value;
            }
            else if (col2D != null)
            {
                col2D.enabled = value;
            }
            else
            {
                enabled = value;
            }
        }
    }

    /// <summary>The sprite shown by the UISprite of this object; setting it changes that sprite.</summary>
    public string normalSprite
    {
        get
        {
            UISprite sprite = GetComponent<UISprite>();
            if (string.IsNullOrEmpty(m_normalSprite) && sprite != null)
            {
                return sprite.spriteName;
            }
            return m_normalSprite;
        }
        set
        {
            m_normalSprite = value ?? "";
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = m_normalSprite;
            }
        }
    }

    void OnClick()
    {
        if (!isEnabled)
        {
            return;
        }
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}

/// <summary>A check box. Toggles sharing a non-zero group are radio buttons: turning one on turns the
/// others off, and clicking the one that is on does nothing.</summary>
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public int group;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    bool m_value;

    public bool value { get { return m_value; } set { Set(value); } }

    void Set(bool state)
    {
        if (m_value == state)
        {
            return;
        }
        if (state && group != 0)
        {
            foreach (UIToggle other in FindObjectsOfType<UIToggle>())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        m_value = state;
        UIToggle previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = previous;
        }
    }

    void OnClick()
    {
        Collider col = GetComponent<Collider>();
        if (!enabled || (col != null && !col.enabled))
        {
            return;
        }
        if (group != 0 && m_value)
        {
            return;
        }
        value = !m_value;
    }
}

/// <summary>A bar filled from 0 to 1. With numberOfSteps above 1 the value snaps to that many evenly
/// spaced steps. A horizontal drag moves the value by delta.x over the widget's width.</summary>
public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public OnDragFinished onDragFinished;

    public int numberOfSteps;

    [SerializeField]
    float m_value = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(m_value * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return m_value;
        }
        set
        {
            float before = this.value;
            m_value = Mathf.Clamp01(value);
            if (before != this.value && isActiveAndEnabled)
            {
                UIProgressBar previous = current;
                current = this;
                try
                {
                    EventDelegate.Execute(onChange);
                }
                finally
                {
                    current = previous;
                }
            }
        }
    }

    /// <summary>What a drag that ends at the given value does: the value is set (onChange), then
    /// onDragFinished is raised.</summary>
    public void SlideTo(float target)
    {
        value = target;
        FinishDrag();
    }

    void FinishDrag()
    {
        if (onDragFinished == null)
        {
            return;
        }
        UIProgressBar previous = current;
        current = this;
        try
        {
            onDragFinished();
        }
        finally
        {
            current = previous;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!enabled)
        {
            return;
        }
        UIWidget widget = GetComponent<UIWidget>();
        float length = widget != null && widget.width > 0 ? widget.width : 100f;
        value = m_value + delta.x / length;
    }

    void OnDragEnd()
    {
        if (enabled)
        {
            FinishDrag();
        }
    }
}

public class UISlider : UIProgressBar
{
}

/// <summary>A text field. The host types by setting value and calling Submit.</summary>
public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField]
    string m_value = "";

    public string value { get { return m_value; } set { m_value = value ?? ""; } }

    /// <summary>Runs onSubmit, as pressing Enter in the field does; nothing when the field is not active.</summary>
    public void Submit()
    {
        if (!isActiveAndEnabled)
        {
            return;
        }
        UIInput previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onSubmit);
        }
        finally
        {
            current = previous;
        }
    }
}
