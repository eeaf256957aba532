/*
 * Flashes the solar farm's icon sprite forever with a HOTween sequence started in Start, and kills
 * that sequence in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_LargeSolarFarm : MonoBehaviour {

	public SpriteRenderer eIconSr;

	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	private void OnDestroy() {
        for (int i = 0; i < m_tweenComponents.Count; i++) {
            HOTween.Kill(m_tweenComponents[i]);
        }
        m_tweenComponents.Clear();
    }

	void Start ()
	{
		EIconFlash();
	}

	void EIconFlash() {
		Sequence eIconFlashSequence = new Sequence(new SequenceParms()
			.Loops(-1, LoopType.Restart));
		
		// Four 0.2 s yoyo fades, out and back twice, then 10 s of rest, so each cycle lasts about
		// 10.8 s.
		eIconFlashSequence.Append(HOTween.To(eIconSr, 0.2f, new TweenParms()
			.Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
		
		eIconFlashSequence.AppendInterval(10);
		
		eIconFlashSequence.Play();
		m_tweenComponents.Add(eIconFlashSequence);
	}
}
