/*
 * Animates goods on a dock: the goods rise and then fade out while a rope shortens and lengthens.
 * Start builds three endlessly restarting HOTween sequences from the same two durations: t_goodsUp
 * for each move and t_color for the pause or fade between moves. Each sequence is stored so
 * OnDestroy can kill it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_Dock : MonoBehaviour {

	public Transform goodsTs;
	public Transform rope;
	public SpriteRenderer goodsSr;
	
	public float t_goodsUp = 5f;
	public float t_color = 1f;

	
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
		
		GoodsTween();
		RopeTween();
	}
	
	void GoodsTween()
	{
		// position
		Sequence tsGoods = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		tsGoods.Append(HOTween.To(goodsTs, t_goodsUp, new TweenParms().Prop("localPosition",new Vector3(0,0.3f,0),true).Ease(EaseType.EaseInOutQuad)));
		tsGoods.AppendInterval(t_color);
		tsGoods.Append(HOTween.To(goodsTs, t_goodsUp, new TweenParms().Prop("localPosition",new Vector3(0,0,0),true).Ease(EaseType.EaseInOutQuad)));
		tsGoods.Play();
		m_tweenComponents.Add(tsGoods);
		
		// color
		Sequence srGoods = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		// The opening wait makes the fade start while the goods pause at the top. The total length
		// of t_goodsUp*2 + t_color matches the position sequence (5+1+5 = 11 seconds by default),
		// so both stay in step.
		srGoods.AppendInterval(t_goodsUp);
		srGoods.Append(HOTween.To(goodsSr, t_color, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.00f)).Ease(EaseType.EaseInOutQuad)));
		srGoods.AppendInterval(t_goodsUp);
		srGoods.Play();
		m_tweenComponents.Add(srGoods);
		


	}
	void RopeTween()
	{
		Sequence srRope = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		// Unlike the relative goods moves, rope scale targets are absolute: y goes to 0.6 and then
		// 1.6, on the same timings.
		srRope.Append(HOTween.To(rope, t_goodsUp, new TweenParms().Prop("localScale",new Vector3(1,0.6f,1)).Ease(EaseType.EaseInOutQuad)));
		srRope.AppendInterval(t_color);
		srRope.Append(HOTween.To(rope, t_goodsUp, new TweenParms().Prop("localScale",new Vector3(1,1.6f,1)).Ease(EaseType.EaseInOutQuad)));
		srRope.Play();
		m_tweenComponents.Add(srRope);
	}
}
