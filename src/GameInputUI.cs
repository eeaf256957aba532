/*
 * Passes the text of a UIInput to OnInputEnd each time the input is submitted.
 */
using UnityEngine;
using System;

/// <summary>
/// 游戏输入UI
/// </summary>
class GameInputUI : MonoBehaviour
{
    /// <summary>
    /// 输入完毕回调
    /// </summary>
    public Action<string> OnInputEnd;

    [SerializeField]
    private UIInput m_input;

    void Awake()
    {
        m_input.onSubmit.Add(new EventDelegate(OnInputSubmit));
    }

    /// <summary>
    /// 输入完毕回调
    /// </summary>
    void OnInputSubmit()
    {
        if (OnInputEnd != null)
        {
            // OnInputEnd is a plain delegate field, so assigning it replaces any earlier handler.
            OnInputEnd(m_input.value);
        }
    }
}
