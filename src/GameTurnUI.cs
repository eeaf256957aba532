/*
 * Drives the turn bar: a next-turn button guarded by a confirm panel, and year and month labels
 * that animate to the date for a new turn count. A click raises OnNextTurnClick, then a coroutine
 * shows the confirm panel, waits for its confirm or cancel event and raises OnNextTurnConfirm or
 * OnNextTurnCancel. Setting TurnCount above zero slides and fades each shown label out while its
 * paired staging label slides in, then the two labels of each pair trade roles so the next change
 * animates the same way.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using UnityEngine;

internal class GameTurnUI : MonoBehaviour
{
    public event Action OnNextTurnClick;
    public event Action OnNextTurnConfirm;
    public event Action OnNextTurnCancel;
    public event Action OnTurnChangeBegin;
    public event Action OnTurnChange;
    public event Action OnTurnChangeEnd;

    [SerializeField]
    private string m_confirmInfo;

    [SerializeField]
    private UIButton m_nextTurnButton;

    [SerializeField]
    private UILabel m_yearLabel;

    [SerializeField]
    private UILabel m_yearNextLabel;

    [SerializeField]
    private UILabel m_monthLabel;

    [SerializeField]
    private UILabel m_monthNextLabel;

    [SerializeField]
    private OperationObjectBaseConfirmUI m_confirmUI;

    /// <summary>
    /// Length in seconds of every slide and fade tween.
    /// </summary>
    [SerializeField]
    private float m_effectDuration = 2f;

    public bool Enabled
    {
        get
        {
            return m_nextTurnButton.isEnabled;
        }
        set
        {
            m_nextTurnButton.isEnabled = value;
        }
    }

    public GameObject TurnButton
    {
        get
        {
            return m_nextTurnButton.gameObject;
        }
    }

    public int TurnCount
    {
        set
        {
            // Turn 0 writes the labels directly with no animation; any other value takes the
            // animated path, which asserts the value is positive.
            if (value == 0)
            {
                GameUtil.Date currDate = GameUtil.GetDateByTurnCount(value);
                m_yearLabel.text = currDate.Year.ToString();
                m_monthLabel.text = currDate.Month.ToString();
            }
            else
            {
                StartCoroutine(TurnChangeCoroutine(value));
            }
        }
    }

    private IEnumerator TurnChangeCoroutine(int turnCount)
    {
        AssertUtil.Assert(turnCount > 0);

        Vector3 currentYearPosition = m_yearLabel.transform.localPosition;
        Vector3 currentMonthPosition = m_monthLabel.transform.localPosition;

        Vector3 nextYearPosition = m_yearNextLabel.transform.localPosition;
        Vector3 nextMonthPosition = m_monthNextLabel.transform.localPosition;

        if (OnTurnChangeBegin != null)
        {
            OnTurnChangeBegin();
        }

        // Both labels of a pair move by current minus staging position, relative to where they
        // are: with the current label at (0, 0) and the staging one at (0, -40), the vector is (0,
        // 40), so the current label rises to (0, 40) while fading out and the staging label rises
        // into (0, 0) while fading in.
        Vector3 yearMoveVector = currentYearPosition - nextYearPosition;
        Vector3 monthMoveVector = currentMonthPosition - nextMonthPosition;

        GameUtil.Date date = GameUtil.GetDateByTurnCount(turnCount);
        GameUtil.Date preDate = GameUtil.GetDateByTurnCount(turnCount - 1);

        // The year animates when it rolls over between turnCount - 1 and turnCount, or when the
        // shown year text does not match the new year, such as after turn 0 set the labels
        // directly or after a jump of more than one turn.
        bool updateYearLabel = false;
        if (date.Year != preDate.Year)
        {
            updateYearLabel = true;
        }
        else if (m_yearLabel.text != date.Year.ToString())
        {
            updateYearLabel = true;
        }

        if (updateYearLabel)
        {
            m_yearNextLabel.text = date.Year.ToString();
        }
        m_monthNextLabel.text = date.Month.ToString();

        bool endFlag = false;
        if (updateYearLabel)
        {
            HOTween.To(m_yearLabel.transform, m_effectDuration, new TweenParms().
                Prop("localPosition", yearMoveVector, true).Ease(EaseType.EaseOutBack).
                OnComplete(delegate()
                {
                    // Puts the outgoing label back at the staging position so it can act as the
                    // next label after the swap below.
                    m_yearLabel.transform.localPosition = nextYearPosition;
                })
            );
            HOTween.To(m_yearLabel, m_effectDuration, new TweenParms().Prop("alpha", 0));

            HOTween.To(m_yearNextLabel.transform, m_effectDuration, new TweenParms().
                Prop("localPosition", yearMoveVector, true).Ease(EaseType.EaseOutBack));
            HOTween.To(m_yearNextLabel, m_effectDuration, new TweenParms().Prop("alpha", 1));
        }

        HOTween.To(m_monthLabel.transform, m_effectDuration, new TweenParms().
            Prop("localPosition", monthMoveVector, true).Ease(EaseType.EaseOutBack).
            OnComplete(delegate()
            {
                // Only the month tween signals the end; the year tweens start in the same frame
                // with the same duration.
                m_monthLabel.transform.localPosition = nextMonthPosition;
                endFlag = true;
            })
        );
        HOTween.To(m_monthLabel, m_effectDuration, new TweenParms().Prop("alpha", 0));

        HOTween.To(m_monthNextLabel.transform, m_effectDuration, new TweenParms().
            Prop("localPosition", monthMoveVector, true).Ease(EaseType.EaseOutBack));
        HOTween.To(m_monthNextLabel, m_effectDuration, new TweenParms().Prop("alpha", 1));

        while (endFlag == false)
        {
            yield return null;
        }

        endFlag = false;

        if (OnTurnChange != null)
        {
            OnTurnChange();
        }

        // Swapping references makes the label now on screen the current one and the faded-out one
        // the staging one; when the year did not change, its labels keep their roles.
        if (updateYearLabel)
        {
            UILabel currentYearLabel = m_yearLabel;
            m_yearLabel = m_yearNextLabel;
            m_yearNextLabel = currentYearLabel;
        }

        UILabel currentMonthLabel = m_monthLabel;
        m_monthLabel = m_monthNextLabel;
        m_monthNextLabel = currentMonthLabel;

        if (OnTurnChangeEnd != null)
        {
            OnTurnChangeEnd();
        }
    }

    private void Awake()
    {
        m_nextTurnButton.onClick.Add(new EventDelegate(NextTurnCallback));
        m_confirmUI.Info = m_confirmInfo;
    }

    private void NextTurnCallback()
    {
        if (OnNextTurnClick != null)
        {
            OnNextTurnClick();
        }

        StartCoroutine(NextTurnCoroutine());
    }

    private IEnumerator NextTurnCoroutine()
    {
        // Polls each frame until OnConfirm or OnCancel sets displayEnd; both handlers are removed
        // before the panel is hidden so they do not fire again on a later prompt.
        m_confirmUI.gameObject.SetActive(true);

        bool displayEnd = false;
        bool didConfirm = false;

        Action confirmCallback = delegate()
        {
            displayEnd = true;
            didConfirm = true;
        };

        Action cancelCallback = delegate()
        {
            displayEnd = true;
            didConfirm = false;
        };

        m_confirmUI.OnConfirm += confirmCallback;
        m_confirmUI.OnCancel += cancelCallback;

        while (displayEnd == false)
        {
            yield return null;
        }

        m_confirmUI.OnConfirm -= confirmCallback;
        m_confirmUI.OnCancel -= cancelCallback;

        m_confirmUI.gameObject.SetActive(false);

        if (didConfirm)
        {
            if (OnNextTurnConfirm != null)
            {
                OnNextTurnConfirm();
            }
        }
        else
        {
            if (OnNextTurnCancel != null)
            {
                OnNextTurnCancel();
            }
        }
    }
}
