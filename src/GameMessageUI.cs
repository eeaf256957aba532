/*
 * Shows a message in a confirm-style panel that fades in, stays for a given time and fades out,
 * with HOTween driving the Alpha property. ShowMessage activates the object first, because Unity
 * cannot start a coroutine on an inactive object, and returns the coroutine so callers can wait on
 * it.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 游戏消息UI
/// </summary>
class GameMessageUI : MonoBehaviour
{
    [SerializeField]
    private OperationObjectBaseConfirmUI m_confirmUI;
    [SerializeField]
    private UIPanel m_panel;
    /// <summary>
    /// x is the fade-in time and y the fade-out time, in seconds.
    /// </summary>
    [SerializeField]
    private Vector2 m_messageTime = new Vector2(0.5f, 0.25f);

    public float Alpha { get { return m_panel.alpha; } set { m_panel.alpha = value; } }

    public string Message { get { return m_confirmUI.Info; } set { m_confirmUI.Info = value; } }

    public float EnterTime { get { return m_messageTime.x; } }

    public float LeaveTime { get { return m_messageTime.y; } }

    public Coroutine ShowMessage(string message, float duration)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // The overload without a type uses the Info indicator.
        return StartCoroutine(ShowMessageCoroutine(message, duration, OperationObjectBaseConfirmUI.IndicatorType.Info));
    }

    public Coroutine ShowMessage(string message, float duration, OperationObjectBaseConfirmUI.IndicatorType type)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        return StartCoroutine(ShowMessageCoroutine(message, duration,type));
    }

    private IEnumerator ShowMessageCoroutine(string message, float duration,OperationObjectBaseConfirmUI.IndicatorType type)
    {
        float enterDuration = m_messageTime.x;
        m_confirmUI.Type = type;
        Message = message;
        // Tweens Alpha from 0 up to its current value; HOTween finds the property by its name, so
        // renaming Alpha breaks the fades.
        HOTween.From(this, enterDuration, new TweenParms().Prop("Alpha", 0));
        yield return new WaitForSeconds(enterDuration);
        // A duration of zero or less leaves the message visible with no fade-out.
        if (duration > 0)
        {
            yield return new WaitForSeconds(duration);
            float leaveDuration = m_messageTime.y;
            HOTween.To(this, leaveDuration, new TweenParms().Prop("Alpha", 0));
            yield return new WaitForSeconds(leaveDuration);
            gameObject.SetActive(false);

            // Alpha goes back to 1 after hiding so the next fade-in starts from full opacity.
            Alpha = 1;
        }
    }
}
