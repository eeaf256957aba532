/*
 * Makes a dolphin surface and dive at irregular intervals while its shadow fades out and back in.
 * TweenCoroutine builds two sequences of equal length. One moves the dolphin relatively up by
 * d_move and back; the other fades the shadow's alpha to 0 and back to 200/255. It then loops
 * forever: play both, wait a random time, rewind both to their start.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_Dolphin : MonoBehaviour {

	public Transform dolphin;
	public SpriteRenderer shadow;
    public float t_move = 3f;
    public float t_stay = 5f;
    public float d_move = 0.15f;

	
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();
	
	
	void OnDestroy()
	{
		for (int i = 0; i < m_tweenComponents.Count; ++i)
		{
			HOTween.Kill(m_tweenComponents[i]);
		}
		
		m_tweenComponents.Clear();
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(TweenCoroutine());
	}
	
	IEnumerator TweenCoroutine()
	{
		// dolphin position up and down
		Sequence dolphinPos = new Sequence();
		// Turning off auto-kill keeps the finished sequence alive so the loop can rewind and
		// replay it.
		dolphinPos.autoKillOnComplete = false;
		dolphinPos.Append(HOTween.To(dolphin, t_move, new TweenParms().Prop("localPosition",new Vector3(0,d_move,0),true).Ease(EaseType.EaseInOutQuad)));
		dolphinPos.AppendInterval(t_stay);
		dolphinPos.Append(HOTween.To(dolphin, t_move, new TweenParms().Prop("localPosition",new Vector3(0,-d_move,0),true).Ease(EaseType.EaseInOutQuad)));
		

		// dolphin shadow color
		Sequence dolphinColor = new Sequence();
		dolphinColor.autoKillOnComplete = false;
		dolphinColor.Append(HOTween.To(shadow, t_move, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.00f)).Ease(EaseType.EaseInOutQuad)));
		dolphinColor.AppendInterval(t_stay);
		dolphinColor.Append(HOTween.To(shadow, t_move, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 200/255f)).Ease(EaseType.EaseInOutQuad)));
		
		m_tweenComponents.Add(dolphinPos);
		m_tweenComponents.Add(dolphinColor);
		
		while (true)
		{
			dolphinPos.Play();
			dolphinColor.Play();
			// Waits between one and two full sequence lengths: the defaults give 3+5+3 = 11, so 11
			// to 22 seconds, which leaves a random rest after each run.
			yield return new WaitForSeconds(UnityEngine.Random.Range(dolphinPos.fullDuration,dolphinPos.fullDuration*2));
			dolphinPos.Rewind();
			dolphinColor.Rewind();
		}
	}
}
