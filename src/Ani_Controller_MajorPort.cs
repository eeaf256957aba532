/*
 * Runs two looping dock animations, each with a goods object that rises and pauses, a rope that
 * shortens then stretches, and a fade of the goods sprite during that pause. Start builds
 * independent infinite HOTween sequences for each pair. Every sequence is stored in
 * m_tweenComponents so OnDestroy can kill it.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 完整管理主要码头的所有动画
/// </summary>
public class Ani_Controller_MajorPort : MonoBehaviour
{
    public Transform goodsTs_1;
    public Transform rope_1;
    public Transform goodsTs_2;
    public Transform rope_2;
    public SpriteRenderer goodsSr_1;
    public SpriteRenderer goodsSr_2;
    
    /// <summary>
    /// t_goodsUp_n sets each move or scale leg, and t_color_n sets both the pause at the top and
    /// the fade length. Every sequence of a pair therefore lasts 2·t_goodsUp + t_color, which is
    /// 5+1+5 = 11 s for pair 1 and 3+1+3 = 7 s for pair 2, so the pair stays in step.
    /// </summary>
    public float t_goodsUp_1 = 5f;
    public float t_color_1 = 1f;
    public float t_goodsUp_2 = 3f;
    public float t_color_2 = 1f;

    /// <summary>
    /// Loops(-1) sequences never finish on their own, so each one is collected here to be killed in
    /// OnDestroy.
    /// </summary>
    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();
	
	void OnDestroy()
	{
		for (int i = 0; i < m_tweenComponents.Count; i++)
		{
			HOTween.Kill(m_tweenComponents[i]);
		}
		m_tweenComponents.Clear();
	}

    void Start()
    {
        GoodsTween_1();
        RopeTween_1();
        GoodsTween_2();
        RopeTween_2();
    }

    void GoodsTween_1()
    {
        Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        // The offset is relative (third Prop argument true), so the goods rise 0.3 units above
        // wherever they were placed.
        seq.Append(HOTween.To(goodsTs_1, t_goodsUp_1, new TweenParms().Prop("localPosition", new Vector3(0f, 0.3f, 0f), true).Ease(EaseType.EaseInOutQuad)));
        seq.AppendInterval(t_color_1);
        seq.Append(HOTween.To(goodsTs_1, t_goodsUp_1, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f), true).Ease(EaseType.EaseInOutQuad)));
        seq.Play();
        m_tweenComponents.Add(seq);

        Sequence seqColor = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        // Waiting t_goodsUp_1 first lines the fade up with the pause at the top of the goods
        // sequence; the trailing interval pads this loop to the same 11 s.
        seqColor.AppendInterval(t_goodsUp_1);
        seqColor.Append(HOTween.To(goodsSr_1, t_color_1, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseInOutQuad)));
        seqColor.AppendInterval(t_goodsUp_1);
        seqColor.Play();
        m_tweenComponents.Add(seqColor);
    }

    void RopeTween_1()
    {
        Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        // Scale targets are absolute: the rope goes to 0.6 in y while the goods rise, then to 1.6.
        seq.Append(HOTween.To(rope_1, t_goodsUp_1, new TweenParms().Prop("localScale", new Vector3(1f, 0.6f, 1f)).Ease(EaseType.EaseInOutQuad)));
        seq.AppendInterval(t_color_1);
        seq.Append(HOTween.To(rope_1, t_goodsUp_1, new TweenParms().Prop("localScale", new Vector3(1f, 1.6f, 1f)).Ease(EaseType.EaseInOutQuad)));
        seq.Play();
        m_tweenComponents.Add(seq);
    }

    void GoodsTween_2()
    {
        Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        seq.Append(HOTween.To(goodsTs_2, t_goodsUp_2, new TweenParms().Prop("localPosition", new Vector3(0f, 0.3f, 0f), true).Ease(EaseType.EaseInOutQuad)));
        seq.AppendInterval(t_color_2);
        seq.Append(HOTween.To(goodsTs_2, t_goodsUp_2, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f), true).Ease(EaseType.EaseInOutQuad)));
        seq.Play();
        m_tweenComponents.Add(seq);

        Sequence seqColor = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        seqColor.AppendInterval(t_goodsUp_2);
        seqColor.Append(HOTween.To(goodsSr_2, t_color_2, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseInOutQuad)));
        seqColor.AppendInterval(t_goodsUp_2);
        seqColor.Play();
        m_tweenComponents.Add(seqColor);
    }

    void RopeTween_2()
    {
        Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        seq.Append(HOTween.To(rope_2, t_goodsUp_2, new TweenParms().Prop("localScale", new Vector3(1f, 0.6f, 1f)).Ease(EaseType.EaseInOutQuad)));
        seq.AppendInterval(t_color_2);
        seq.Append(HOTween.To(rope_2, t_goodsUp_2, new TweenParms().Prop("localScale", new Vector3(1f, 1.6f, 1f)).Ease(EaseType.EaseInOutQuad)));
        seq.Play();
        m_tweenComponents.Add(seq);
    }
}
