/*
 * Makes an icon blink forever. Its renderer fades to alpha 0 and back twice in four 0.2-second
 * yoyo legs (0.8 s), waits 10 seconds, and repeats this 10.8-second cycle. The sequence is stored
 * so OnDestroy can kill it.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_SolarFarm : MonoBehaviour
{
	public SpriteRenderer eIconSr;

	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	void OnDestroy()
	{
		for (int i=0; i<m_tweenComponents.Count; ++i)
		{
			HOTween.Kill(m_tweenComponents[i]);
		}
		m_tweenComponents.Clear();
	}
	void Start ()
	{
		EIconFlash ();
	}


	void EIconFlash()
	{
		Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq.Append(HOTween.To(eIconSr, 0.2f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
		seq.AppendInterval(10f);

		seq.Play();
		m_tweenComponents.Add(seq);
	}
}
