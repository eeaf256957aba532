/*
 * Loops a flashing icon: four 0.2 s yoyo fades of eIconSr's alpha, then a 10 s pause. The cycle
 * repeats until OnDestroy kills the sequence through m_tweenComponents.
 */
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class Ani_Controller_SmallSolarFarm : MonoBehaviour {
	public SpriteRenderer eIconSr;

	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();
	
	void OnDestroy()
	{
		for (var i = 0; i < m_tweenComponents.Count; i++) {
			HOTween.Kill (m_tweenComponents [i]);
		}
		m_tweenComponents.Clear ();
	}
	
	void Start () {
		EIconFlash ();
	}
	
	void EIconFlash()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		sequence.Append (HOTween.To (eIconSr, 0.2f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f)).Ease (EaseType.EaseOutQuad).Loops (4, LoopType.Yoyo)));
		// Sets the gap between bursts; one full cycle is 0.8 s of flashing plus this pause.
		sequence.AppendInterval (10f);
		sequence.Play ();
		m_tweenComponents.Add (sequence);
	}
}
