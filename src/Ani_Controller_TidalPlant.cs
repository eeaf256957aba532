/*
 * Spins three wheel transforms and blinks an icon. All of these start in Start and are kept in one
 * list, which OnDestroy walks to kill them. Each wheel turns a full −360 degrees about z at
 * constant speed and restarts forever.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_TidalPlant : MonoBehaviour
{
	public Transform wheelTr_1;
	public Transform wheelTr_2;
	public Transform wheelTr_3;
	public SpriteRenderer eIconSr;

	/// <summary>
	/// Seconds per full turn, shared by all three wheels; a larger value spins them slower.
	/// </summary>
	public float t_wheelSpeed = 20f;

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
		// Linear easing with Restart loops gives a steady spin with no pause at the wrap.
		Tweener tempTw = HOTween.To(wheelTr_1, t_wheelSpeed, new TweenParms().Prop("localEulerAngles", new Vector3(0, 0, -360)).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(tempTw);
		tempTw = HOTween.To(wheelTr_2, t_wheelSpeed, new TweenParms().Prop("localEulerAngles", new Vector3(0, 0, -360)).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(tempTw);
		tempTw = HOTween.To(wheelTr_3, t_wheelSpeed, new TweenParms().Prop("localEulerAngles", new Vector3(0, 0, -360)).Ease(EaseType.Linear).Loops(-1, LoopType.Restart));
		m_tweenComponents.Add(tempTw);

	}


	void EIconFlash()
	{
		// Four 0.2-second yoyo legs fade the icon out and in twice (0.8 s), followed by a
		// 10-second pause. The outer sequence repeats this 10.8-second cycle forever.
		Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq.Append(HOTween.To(eIconSr, 0.2f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
		seq.AppendInterval(10f);

		seq.Play();
		m_tweenComponents.Add(seq);
	}
}
