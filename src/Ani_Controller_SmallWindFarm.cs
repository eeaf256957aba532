/*
 * Animates a small wind farm. A wheel spins endlessly and the icon flashes in bursts; both are
 * started from Start and kept in m_tweenComponents so OnDestroy can kill them.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class Ani_Controller_SmallWindFarm : MonoBehaviour {
	public Transform wheelTr;
	public SpriteRenderer eIconSr;
	
	public float t_wheelSpeed = 30f;
	
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();
	
	void OnDestroy()
	{
		for (var i = 0; i < m_tweenComponents.Count; i++) {
			HOTween.Kill (m_tweenComponents [i]);
		}
		m_tweenComponents.Clear ();
	}
	
	void Start () {
		WheelTweens ();
		EIconFlash ();
	}
	
	void WheelTweens()
	{
		// Linear easing with restart looping gives a steady spin: one full turn toward −360° on z
		// every t_wheelSpeed seconds, 30 by default, so a larger value turns the wheel more
		// slowly.
		Tweener tween = HOTween.To (wheelTr, t_wheelSpeed, new TweenParms().Prop ("localEulerAngles", new Vector3 (0, 0, -360)).Ease (EaseType.Linear).Loops(-1, LoopType.Restart));
		m_tweenComponents.Add (tween);
	}
	
	void EIconFlash()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		sequence.Append (HOTween.To (eIconSr, 0.2f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f)).Ease (EaseType.EaseOutQuad).Loops (4, LoopType.Yoyo)));
		sequence.AppendInterval (10f);
		sequence.Play ();
		m_tweenComponents.Add (sequence);
	}
}
