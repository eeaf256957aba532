/*
 * Sways four leaves back and forth forever, each with its own identical looping sequence. Every
 * sequence rotates its leaf 10 degrees on z from where it is, then 10 degrees back. Each 4 s cycle
 * therefore ends at the starting angle, and repeated loops do not drift.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_Bamboo : MonoBehaviour
{
    public Transform leaf_1;
    public Transform leaf_2;
    public Transform leaf_3;
    public Transform leaf_4;

    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

    private void OnDestroy()
    {
        for (int i = 0; i < m_tweenComponents.Count; ++i) HOTween.Kill(m_tweenComponents[i]);
        m_tweenComponents.Clear();
    }

    private void Start()
    {
        LeavesTween();
    }

    private void LeavesTween()
    {
        Sequence one = new Sequence();
        // The true argument makes the rotation relative, so +10 degrees is added to the current
        // angle instead of being an absolute target of 10.
        one.Append(HOTween.To(leaf_1, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, 10), true).Ease(EaseType.Linear)
            ));

        one.Append(HOTween.To(leaf_1, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, -10), true).Ease(EaseType.Linear)
            ));

        // The loop count is set after both tweens are appended and before Play; -1 repeats the
        // sequence without end.
        one.loops = -1;
        one.Play();
        m_tweenComponents.Add(one);

        // Leaves 2 to 4 repeat the same two-step pattern. All four sequences start in the same
        // Start call with equal durations, so the leaves sway in phase.
        Sequence two = new Sequence();
        two.Append(HOTween.To(leaf_2, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, 10), true).Ease(EaseType.Linear)
            ));

        two.Append(HOTween.To(leaf_2, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, -10), true).Ease(EaseType.Linear)
            ));
        two.loops = -1;
        two.Play();
        m_tweenComponents.Add(two);

        Sequence three = new Sequence();
        three.Append(HOTween.To(leaf_3, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, 10), true).Ease(EaseType.Linear)
            ));

        three.Append(HOTween.To(leaf_3, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, -10), true).Ease(EaseType.Linear)
            ));

        three.loops = -1;
        three.Play();
        m_tweenComponents.Add(three);

        Sequence four = new Sequence();
        four.Append(HOTween.To(leaf_4, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, 10), true).Ease(EaseType.Linear)
            ));

        four.Append(HOTween.To(leaf_4, 2f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, -10), true).Ease(EaseType.Linear)
            ));

        four.loops = -1;
        four.Play();
        m_tweenComponents.Add(four);
    }
}
