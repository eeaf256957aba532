/*
 * Animates the wind farm: Start sets three wheel transforms turning with endless linear tweens and
 * starts the looping icon flash. Every tween goes into one list, which OnDestroy walks to kill
 * each of them.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_LargeWindFarm : MonoBehaviour {

	public Transform wheelTr_1;
	public Transform wheelTr_2;
	public Transform wheelTr_3;

	public SpriteRenderer eIconSr;

	/// <summary>
	/// Seconds per tween cycle rather than a rate, so a larger value turns the wheel more slowly:
	/// 30 s per cycle for wheel 1.
	/// </summary>
	public float t_wheelSpeed_1 = 30;
	public float t_wheelSpeed_2 = 25;
	public float t_wheelSpeed_3 = 28;

	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	private void OnDestroy() {
        for (int i = 0; i < m_tweenComponents.Count; i++) {
            HOTween.Kill(m_tweenComponents[i]);
        }
        m_tweenComponents.Clear();
    }	
	
	void Start ()
	{
		WheelTweens();
		EIconFlash();
	}

	void WheelTweens()
	{
		// Tweens z from the wheel's starting angle to -360; from 0 that is one full negative turn,
		// and Restart jumps back to the start each cycle.
		Tweener wheelTween = HOTween.To(wheelTr_1, t_wheelSpeed_1, new TweenParms()
			.Prop("localEulerAngles", new Vector3(0, 0, -360))
			.Ease(EaseType.Linear)
			.Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(wheelTween);

		wheelTween = HOTween.To(wheelTr_2, t_wheelSpeed_2, new TweenParms()
			.Prop("localEulerAngles", new Vector3(0, 0, -360))
			.Ease(EaseType.Linear)
			.Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(wheelTween);

		wheelTween = HOTween.To(wheelTr_3, t_wheelSpeed_3, new TweenParms()
			.Prop("localEulerAngles", new Vector3(0, 0, -360))
			.Ease(EaseType.Linear)
			.Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(wheelTween);
	}

	void EIconFlash() {
		Sequence eIconFlashSequence = new Sequence(new SequenceParms()
			.Loops(-1, LoopType.Restart));
		
		eIconFlashSequence.Append(HOTween.To(eIconSr, 0.2f, new TweenParms()
			.Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
		
		eIconFlashSequence.AppendInterval(10);
		
		eIconFlashSequence.Play();
		m_tweenComponents.Add(eIconFlashSequence);
	}
}
