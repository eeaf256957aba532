/*
 * Selectable game-type tile whose toggle raises OnSelect with the tile itself when switched on,
 * with setters for draw depth, a numeric badge and scale.
 */
using System;
using UnityEngine;

internal class GameTypeSelectUI : MonoBehaviour
{
    public event Action<GameTypeSelectUI> OnSelect;

    public int Depth
    {
        set
        {
            // A non-negative depth sets only the figure; a negative one sets the background to it
            // and the figure one higher so it draws on top, e.g. -3 gives -3 and -2.
            if (value >= 0)
            {
                m_manSprite.depth = value;
            }
            else
            {
                m_background.depth = value;
                m_manSprite.depth = value + 1;
            }
        }
    }

    /// <summary>
    /// 小红点提示
    /// </summary>
    public int Indicator
    {
        set
        {
            // Zero or less hides the badge; a positive count shows it as text.
            if (value <= 0)
            {
                m_indicator.gameObject.SetActive(false);
            }
            else
            {
                m_indicator.gameObject.SetActive(true);
                m_indicator.text = value.ToString();
            }
        }
    }

    public Vector3 Scale
    {
        set
        {
            m_background.transform.localScale = value;
            m_manSprite.transform.localScale = value;
        }
    }

    [SerializeField]
    private UIToggle m_toggle;

    [SerializeField]
    private UISprite m_manSprite;

    [SerializeField]
    private UISprite m_background;

    [SerializeField]
    private UILabel m_indicator;

    private void Start()
    {
        m_toggle.onChange.Add(new EventDelegate(ToggleSelect));
    }

    private void ToggleSelect()
    {
        // UIToggle.current is the toggle firing onChange; only switching on raises OnSelect.
        UIToggle toggle = UIToggle.current;
        if (toggle.value == true)
        {
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }
    }
}
