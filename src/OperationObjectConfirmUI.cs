using System;
using UnityEngine;

/// <summary>
/// Confirmation dialog for a tile action or the city: a simple info card (picture and name) joined
/// to a confirm panel (advisor, text, money and buttons).
/// </summary>
class OperationObjectConfirmUI : MonoBehaviour
{
    [SerializeField]
    private OperationObjectBaseInfoUI m_baseInfoUI;
    [SerializeField]
    private OperationObjectBaseConfirmUI m_baseConfirmUI;

    /// <summary>
    /// Raised when a Confirm button is clicked.
    /// </summary>
    public event Action OnConfirm;

    /// <summary>
    /// Raised when Cancel is clicked.
    /// </summary>
    public event Action OnCancel;

    public OperationObjectBaseConfirmUI.IndicatorType Type { set { m_baseConfirmUI.Type = value; } }

    public OperationObjectBaseConfirmUI.ConfirmMode Mode { set { m_baseConfirmUI.Mode = value; } }

    public OperationObjectBaseInfoUI.InfoMode InfoMode { set { m_baseInfoUI.Mode = value; } }

    public string Sprite { set { m_baseInfoUI.Sprite = value; } }

    public string Name { set { m_baseInfoUI.Name = value; } }

    public int Money { set { m_baseConfirmUI.Money = value; } }

    public string Info { set { m_baseConfirmUI.Info = value; } }

    void Start()
    {
        // Forwards the inner buttons to this class's listeners.
        m_baseConfirmUI.OnConfirm += ConfirmCallback;
        m_baseConfirmUI.OnCancel += CancelCallback;
    }

    void ConfirmCallback()
    {
        if (OnConfirm != null)
        {
            OnConfirm();
        }
    }

    void CancelCallback()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
    }
}
