/*
 * Swings a gas well's head and stretches its rope in endless yoyo tweens, which OnDestroy kills.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_GasWell : MonoBehaviour {
	
	public Transform head;
	public Transform rope;
	
	public float t_loop = 10f;
	public float scale_rope = 0.6f;
	
	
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
		HeadTween();
		RopeTween();
	}
	
	void HeadTween()
	{
		// The head turns 20 degrees relative to its start and back. The rope goes to an absolute y
		// scale of scale_rope and back on the same t_loop, so the two stay in step.
		Tweener t = HOTween.To(head,t_loop,new TweenParms().Prop("localEulerAngles",new Vector3(0,0,20),true).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
		m_tweenComponents.Add(t);
	}	
	void RopeTween()
	{
		Tweener t = HOTween.To(rope,t_loop,new TweenParms().Prop("localScale",new Vector3(1,scale_rope,1)).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
		m_tweenComponents.Add(t);
	}
}
