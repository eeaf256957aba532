/*
 * Drives a confirmation panel with an indicator sprite, an info label, a money label and up to
 * three buttons. ConfirmMode decides which buttons are active, and IndicatorType picks the
 * indicator's sprite name. The plain and money confirm buttons both raise OnConfirm, and cancel
 * raises OnCancel. Awake applies the serialized mode and type directly; after that, the property
 * setters only reapply a value when it changes.
 */
using System;
using UnityEngine;

class OperationObjectBaseConfirmUI : MonoBehaviour
{
    public enum ConfirmMode
    {
        Confirm,
        ConfirmAndCancel,
        ConfirmMoneyAndCancel,
        /// <summary>
        /// Hides all three buttons, so neither event can be raised from the panel.
        /// </summary>
        None
    };

    /// <summary>
    /// SetType maps each value to one fixed sprite name.
    /// </summary>
    public enum IndicatorType
    {
        Info,
        Build,
        Plant,
        Log,
        Destroy,
        Prospect,
        Cleanup,
        Cancel,
        Event,
        Market,
        Env1,
        Env2,
        Env3,
        Env4,
        News1,
        News2
    };

    [SerializeField]
    UISprite m_indicator;
    [SerializeField]
    UILabel m_info;
    [SerializeField]
    UIButton m_confirm;
    [SerializeField]
    UIButton m_confirmMoney;
    [SerializeField]
    UIButton m_cancel;
    [SerializeField]
    UILabel m_money;
    [SerializeField]
    ConfirmMode m_mode;
    [SerializeField]
    IndicatorType m_type;

    /// <summary>
    /// Both events are raised only when they have subscribers; a click with none does nothing.
    /// </summary>
    public event Action OnConfirm;
    public event Action OnCancel;

    public ConfirmMode Mode
    {
        get { return m_mode; }
        // Equal values are skipped, which relies on Awake having already applied the serialized
        // mode to the buttons.
        set { if (m_mode != value) { SetMode(value); } }
    }

    public IndicatorType Type
    {
        get { return m_type; }
        set { if (m_type != value) { SetType(value); } }
    }

    public string Info
    {
        get { return m_info.text; }
        set { m_info.text = value; }
    }

    /// <summary>
    /// Write-only, shown as plain integer text, for example 1200 becomes "1200".
    /// </summary>
    public int Money
    {
        set { m_money.text = value.ToString(); }
    }

    void SetMode(ConfirmMode mode)
    {
        m_mode = mode;
        switch (m_mode)
        {
            case ConfirmMode.Confirm:
                m_confirm.gameObject.SetActive(true);
                m_confirmMoney.gameObject.SetActive(false);
                m_cancel.gameObject.SetActive(false);
                break;

            case ConfirmMode.ConfirmAndCancel:
                m_confirm.gameObject.SetActive(true);
                m_confirmMoney.gameObject.SetActive(false);
                m_cancel.gameObject.SetActive(true);
                break;

            // The money button replaces the plain confirm. Both share one callback, so subscribers
            // cannot tell which was pressed.
            case ConfirmMode.ConfirmMoneyAndCancel:
                m_confirm.gameObject.SetActive(false);
                m_confirmMoney.gameObject.SetActive(true);
                m_cancel.gameObject.SetActive(true);
                break;

            case ConfirmMode.None:
                m_confirm.gameObject.SetActive(false);
                m_confirmMoney.gameObject.SetActive(false);
                m_cancel.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Reads the confirm component; writes the confirm, money confirm and cancel components.
    /// </summary>
    public bool Enabled
    {
        get { return m_confirm.enabled; }
        set
        {
            // Only the button components are toggled, not their game objects, so this is
            // independent of which buttons SetMode made active.
            m_confirm.enabled = value;
            m_confirmMoney.enabled = value;
            m_cancel.enabled = value;
        }
    }

    /// <summary>
    /// The switch has no default branch; a value outside the listed cases is stored in m_type but
    /// leaves the current sprite unchanged.
    /// </summary>
    void SetType(IndicatorType type)
    {
        m_type = type;
        switch (m_type)
        {
            case IndicatorType.Info:
                m_indicator.spriteName = "info_man";
                break;

            case IndicatorType.Build:
                m_indicator.spriteName = "build_man";
                break;

            case IndicatorType.Plant:
                m_indicator.spriteName = "plant_man";
                break;

            case IndicatorType.Log:
                m_indicator.spriteName = "log_man";
                break;

            case IndicatorType.Destroy:
                m_indicator.spriteName = "destroy_man";
                break;

            case IndicatorType.Prospect:
                m_indicator.spriteName = "prospect_man";
                break;

            case IndicatorType.Cleanup:
                m_indicator.spriteName = "cleanup_man";
                break;

            case IndicatorType.Cancel:
                m_indicator.spriteName = "cancel_man";
                break;

            case IndicatorType.Event:
                m_indicator.spriteName = "event_man";
                break;

            case IndicatorType.Market:
                m_indicator.spriteName = "market_man";
                break;

            case IndicatorType.Env1:
                m_indicator.spriteName = "env_man_1";
                break;

            case IndicatorType.Env2:
                m_indicator.spriteName = "env_man_2";
                break;

            case IndicatorType.Env3:
                m_indicator.spriteName = "env_man_3";
                break;

            case IndicatorType.Env4:
                m_indicator.spriteName = "env_man_4";
                break;

            case IndicatorType.News1:
                m_indicator.spriteName = "news_man_1";
                break;

            case IndicatorType.News2:
                m_indicator.spriteName = "news_man_2";
                break;
        }
    }

    /// <summary>
    /// SetMode and SetType are called directly because the property setters would skip values equal
    /// to the serialized ones.
    /// </summary>
    void Awake()
    {
        SetMode(m_mode);
        SetType(m_type);
        m_confirm.onClick.Add(new EventDelegate(ConfirmButtonCallback));
        m_confirmMoney.onClick.Add(new EventDelegate(ConfirmButtonCallback));
        m_cancel.onClick.Add(new EventDelegate(CancelButtonCallback));
    }

    void ConfirmButtonCallback()
    {
        if (OnConfirm != null)
        {
            OnConfirm();
        }
    }

    void CancelButtonCallback()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
    }
}
