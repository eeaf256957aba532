/*
 * Wraps the confirm dialog shown when the game is lost: Info sets its text, and a confirm click is
 * raised again as OnConfirm.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏失败
/// </summary>
class GameFailUI : MonoBehaviour
{
    [SerializeField]
    private OperationObjectBaseConfirmUI m_baseConfirmUI;

    /// <summary>
    /// 确认回调
    /// </summary>
    public event Action OnConfirm;

    public string Info { set { m_baseConfirmUI.Info = value; } }

    void Start()
    {
        m_baseConfirmUI.OnConfirm += ConfirmCallback;
    }

    /// <summary>
    /// 确定回调
    /// </summary>
    void ConfirmCallback()
    {
        // Nothing happens when no listener is attached.
        if (OnConfirm != null)
        {
            OnConfirm();
        }
    }
}
