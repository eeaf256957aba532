/*
 * A tappable sprite that, when Scene routes a press to it, either toggles its own selection or
 * raises a tap, and reports selection changes through events.
 */
using System;
using UnityEngine;

internal class TouchableObject : MonoBehaviour
{
    private bool m_selected;
    private TouchableObjectType m_type;

    public event Action<TouchableObject> OnTap;
    public event Action<TouchableObject> OnSelected;
    public event Action<TouchableObject> OnUnselected;

    public bool Selected
    {
        get
        {
            return m_selected;
        }
        set
        {
            // Events fire only on an actual change, so setting the same value twice raises
            // nothing.
            if (m_selected != value)
            {
                m_selected = value;

                if (m_selected)
                {
                    if (OnSelected != null)
                    {
                        OnSelected(this);
                    }
                }
                else
                {
                    if (OnUnselected != null)
                    {
                        OnUnselected(this);
                    }
                }
            }
        }
    }

    public bool Touchable
    {
        get
        {
            // Touchability is the enabled state of the BoxCollider2D, which Scene's 2D raycast
            // needs in order to hit the object.
            return gameObject.GetComponent<BoxCollider2D>().enabled;
        }
        set
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = value;
        }
    }

    public TouchableObjectType Type
    {
        get
        {
            return m_type;
        }
        set
        {
            m_type = value;

            // Changing the type also swaps the displayed sprite to the one
            // TouchableObjectDisplayData holds for that type.
            GetComponent<SpriteRenderer>().sprite = TouchableObjectDisplayData.Singleton.GetSprite(m_type);
        }
    }

    public TouchableObjectMode Mode { get; set; }

    public bool Enabled { get; set; }

    public void OnTouchPress()
    {
        // ToggleSelect flips the selection, and any other mode raises OnTap.
        if (Mode == TouchableObjectMode.ToggleSelect)
        {
            Selected = !Selected;
        }
        else
        {
            Tap();
        }
    }

    public void Tap()
    {
        if (OnTap != null)
        {
            OnTap(this);
        }
    }
}
