using System;
using UnityEngine;

/// <summary>
/// Information card of a tile: an info card (picture, name, stat rows and a back side with the
/// description) joined to a confirm panel that shows the info text and the Confirm button.
/// </summary>
class OperationObjectInformationUI : MonoBehaviour
{
    [SerializeField]
    private OperationObjectBaseInfoUI m_baseInfoUI;
    [SerializeField]
    private OperationObjectBaseConfirmUI m_baseConfirmUI;

    /// <summary>
    /// Raised with this card when Confirm is clicked.
    /// </summary>
    public event Action<OperationObjectInformationUI> OnConfirm;

    public OperationObjectBaseInfoUI.InfoMode Mode { set { m_baseInfoUI.Mode = value; } }

    /// <summary>
    /// Turns the Confirm button on or off.
    /// </summary>
    public bool Enabled { set { m_baseConfirmUI.Enabled = value; } }

    public string Sprite { set { m_baseInfoUI.Sprite = value; } }

    public string Name { set { m_baseInfoUI.Name = value; } }

    public string Info { set { m_baseConfirmUI.Info = value; } }

    /// <summary>
    /// The description is on the back of the card.
    /// </summary>
    public string Desc { set { m_baseInfoUI.BackDesc = value; } }

    public OperationObjectDataUIInfo[] Data { set { m_baseInfoUI.Data = value; } }

    void Start()
    {
        // Forwards the inner confirm to this class's OnConfirm listeners.
        m_baseConfirmUI.OnConfirm += ConfirmCallback;
    }

    /// <summary>
    /// Shows the front of the card, the info advisor and the Confirm button alone, as each new
    /// card starts.
    /// </summary>
    public void ResetUI()
    {
        if (m_baseInfoUI.IsTurnedBack)
        {
            m_baseInfoUI.Flip();
        }
        m_baseConfirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Info;
        m_baseConfirmUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.Confirm;
    }

    void ConfirmCallback()
    {
        if (OnConfirm != null)
        {
            OnConfirm(this);
        }
    }
}
