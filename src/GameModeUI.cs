/*
 * Bottom bar of four mode buttons, construct, trade, card and event, each with an active sprite
 * that marks the current mode. Start wires the buttons and marks construct without raising
 * OnConstructMode; a click marks its mode and then raises the matching event. Enabled switches all
 * four buttons together, and SetIndicator shows counts on the card and event buttons.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏模式UI
/// </summary>
class GameModeUI : MonoBehaviour
{
    [SerializeField]
    private UIButton m_constructButton;
    [SerializeField]
    private UISprite m_constructActiveSprite;
    [SerializeField]
    private UIButton m_tradeButton;
    [SerializeField]
    private UISprite m_tradeActiveSprite;
    [SerializeField]
    private UIButton m_cardButton;
    [SerializeField]
    private UISprite m_cardActiveSprite;
    [SerializeField]
    private UIButton m_eventButton;
    [SerializeField]
    private UISprite m_eventActiveSprite;
    /// <summary>
    /// Count labels, hidden whenever SetIndicator gets zero or less.
    /// </summary>
    [SerializeField]
    private UILabel m_cardIndicator;
    [SerializeField]
    private UILabel m_eventIndicator;

    public event Action OnConstructMode;

    public event Action OnTradeMode;

    public event Action OnCardMode;

    public event Action OnEventMode;

    private bool m_enabled = true;

    public bool Enabled
    {
        get
        {
            return m_enabled;
        }
        set
        {
            // Only a change reaches the buttons; since the field starts true, assigning true
            // before any false leaves the buttons as the scene set them.
            if (m_enabled != value)
            {
                m_enabled = value;
                m_constructButton.isEnabled = m_enabled;
                m_tradeButton.isEnabled = m_enabled;
                m_cardButton.isEnabled = m_enabled;
                m_eventButton.isEnabled = m_enabled;
            }
        }
    }

    public void SetIndicator(GameMode mode, int value)
    {
        switch (mode)
        {
            // Construct and trade have no indicator, so their values are ignored.
            case GameMode.Construct:
                {

                }
                break;
            case GameMode.Trade:
                {

                }
                break;
            case GameMode.Card:
                {
                    // Zero or negative hides the label, so 0 hides it and 3 shows "3".
                    if (value <= 0)
                    {
                        m_cardIndicator.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_cardIndicator.gameObject.SetActive(true);
                        m_cardIndicator.text = value.ToString();
                    }
                }
                break;
            // Same rule as the card indicator.
            case GameMode.Event:
                {
                    if (value <= 0)
                    {
                        m_eventIndicator.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_eventIndicator.gameObject.SetActive(true);
                        m_eventIndicator.text = value.ToString();
                    }
                }
                break;
            default: { } break;
        }
    }

    void Start()
    {
        m_constructButton.onClick.Add(new EventDelegate(ConstructButtonCallback));
        m_tradeButton.onClick.Add(new EventDelegate(TradeButtonCallback));
        m_cardButton.onClick.Add(new EventDelegate(CardButtonCallback));
        m_eventButton.onClick.Add(new EventDelegate(EventButtonCallback));

        // Marks construct as active without raising OnConstructMode, so listeners are not told
        // about the initial mode.
        SetActive(GameMode.Construct);
    }

    void ConstructButtonCallback()
    {
        // The highlight changes before listeners run, so they see the new mode already marked.
        SetActive(GameMode.Construct);
        if (OnConstructMode != null)
        {
            OnConstructMode();
        }
    }

    void TradeButtonCallback()
    {
        SetActive(GameMode.Trade);
        if (OnTradeMode != null)
        {
            OnTradeMode();
        }
    }

    void CardButtonCallback()
    {
        SetActive(GameMode.Card);
        if (OnCardMode != null)
        {
            OnCardMode();
        }
    }

    void EventButtonCallback()
    {
        SetActive(GameMode.Event);
        if (OnEventMode != null)
        {
            OnEventMode();
        }
    }

    /// <summary>
    /// 设置启用
    /// </summary>
    void SetActive(GameMode mode)
    {
        // For each of the four known modes exactly one active sprite is shown; any other value
        // leaves the sprites as they are.
        switch (mode)
        {
            case GameMode.Construct:
                {
                    m_constructActiveSprite.gameObject.SetActive(true);
                    m_tradeActiveSprite.gameObject.SetActive(false);
                    m_cardActiveSprite.gameObject.SetActive(false);
                    m_eventActiveSprite.gameObject.SetActive(false);
                }
                break;
            case GameMode.Trade:
                {
                    m_constructActiveSprite.gameObject.SetActive(false);
                    m_tradeActiveSprite.gameObject.SetActive(true);
                    m_cardActiveSprite.gameObject.SetActive(false);
                    m_eventActiveSprite.gameObject.SetActive(false);
                }
                break;
            case GameMode.Card:
                {
                    m_constructActiveSprite.gameObject.SetActive(false);
                    m_tradeActiveSprite.gameObject.SetActive(false);
                    m_cardActiveSprite.gameObject.SetActive(true);
                    m_eventActiveSprite.gameObject.SetActive(false);
                }
                break;
            case GameMode.Event:
                {
                    m_constructActiveSprite.gameObject.SetActive(false);
                    m_tradeActiveSprite.gameObject.SetActive(false);
                    m_cardActiveSprite.gameObject.SetActive(false);
                    m_eventActiveSprite.gameObject.SetActive(true);
                }
                break;
            default: { } break;
        }
    }
}
