/*
 * Spins two wheel transforms at separate speeds and blinks an icon. All of these start once in
 * Start and are tracked in one list so OnDestroy can kill every tween.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_WindFarm : MonoBehaviour
{
	public Transform wheelTr_1;
	public Transform wheelTr_2;
	public SpriteRenderer eIconSr;

	/// <summary>
	/// Seconds per full turn of each wheel, so the first wheel (30 s) turns slower than the second
	/// (25 s).
	/// </summary>
	public float t_wheelSpeed_1 = 30f;
	public float t_wheelSpeed_2 = 25f;

	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	void OnDestroy()
	{
		for (int i=0; i<m_tweenComponents.Count; ++i)
		{
			HOTween.Kill(m_tweenComponents[i]);
		}
		m_tweenComponents.Clear();
	}
	// Use this for initialization
	void Start ()
	{

		WheelTweens ();
		EIconFlash ();
	}

	void WheelTweens()
	{
		// A linear −360 degree turn about z, restarted forever, gives a steady spin with no pause.
		Tweener tempTw = HOTween.To(wheelTr_1, t_wheelSpeed_1, new TweenParms().Prop("localEulerAngles", new Vector3(0, 0, -360)).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(tempTw);
		tempTw = HOTween.To(wheelTr_2, t_wheelSpeed_2, new TweenParms().Prop("localEulerAngles", new Vector3(0, 0, -360)).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(tempTw);
	}


	void EIconFlash()
	{
		// Four 0.2-second yoyo legs fade the icon out and back twice, then it rests 10 seconds
		// before the cycle restarts.
		Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq.Append(HOTween.To(eIconSr, 0.2f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
		seq.AppendInterval(10f);

		seq.Play();
		m_tweenComponents.Add(seq);
	}
}
