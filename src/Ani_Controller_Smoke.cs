/*
 * Drives a looping smoke puff with HOTween, started once from Start. In Normal mode the whole
 * group rises while four pieces each drift by a random offset, swell, then shrink, and their
 * renderers fade to half alpha. In Simple mode, the serialized default, the group rises and only
 * the up piece swells while its renderer fades out; the down renderer's object and the left and
 * right pieces are hidden. Every sequence goes into one list, which OnDestroy walks to kill them.
 * Values set through the properties only take effect if they are set before Start, which reads
 * them once.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_Smoke : MonoBehaviour
{
	public Transform smokeGroup;
	public Transform smokePiece_up;
	public Transform smokePiece_down;
	public Transform smokePiece_left;
	public Transform smokePiece_right;

	public SpriteRenderer smokeRenderer_up;
	public SpriteRenderer smokeRenderer_down;
	public SpriteRenderer smokeRenderer_left;
	public SpriteRenderer smokeRenderer_right;

	/// <summary>
	/// Distance the group rises each cycle, added to its local position by a relative tween.
	/// </summary>
	private float updis = 0.3f;
	/// <summary>
	/// Upper bounds of the random vertical and sideways drift given to each piece in Normal mode.
	/// </summary>
	private float halfHeight = 0.07f;
	private float halfWidth = 0.07f;
	/// <summary>
	/// Seconds for the growing phase and for the shrinking or waiting phase. Every loop in both
	/// modes lasts their sum, 3 + 3 = 6 seconds by default, so the separate sequences stay in step.
	/// </summary>
	private float t_enlarge = 3f;
	private float t_shrink = 3f;

	/// <summary>
	/// Set in the Inspector; any value other than Normal takes the simple path in Start.
	/// </summary>
	[SerializeField]
	private Mode m_animMode = Mode.Simple;

	/// <summary>
	/// Holds every tween and sequence started here so OnDestroy can kill them all.
	/// </summary>
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	private enum Mode
	{
		Normal,
		Simple
	}

	public float Updis
	{
		get { return updis; }
		set { updis = value; }
	}

	public float HalfHeight
	{
		get { return halfHeight; }
		set { halfHeight = value; }
	}

	public float HalfWidth
	{
		get { return halfWidth; }
		set { halfWidth = value; }
	}

	public float T_enlarge
	{
		get { return t_enlarge; }
		set { t_enlarge = value; }
	}

	public float T_shrink
	{
		get { return t_shrink; }
		set { t_shrink = value; }
	}

	/// <summary>
	/// Kills each stored tween so the endless loops stop driving this object's transforms and
	/// renderers once it is destroyed.
	/// </summary>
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
		if (m_animMode == Mode.Normal)
		{
			GroupRising(t_enlarge, t_shrink, updis);
			UpPieceTween (t_enlarge, t_shrink);
			DownPieceTween (t_enlarge, t_shrink);
			LeftPieceTween (t_enlarge, t_shrink);
			RightPieceTween (t_enlarge, t_shrink);
		}
		else
		{
			DoSimpleAnimation();
		}
	}

	void DoSimpleAnimation()
	{
		// Loops(-1) repeats forever; the rise is relative, so the group moves up updis from where
		// it stood.
		Sequence seq = new Sequence(new SequenceParms().Loops(-1));
		seq.Append(HOTween.To(smokeGroup, t_enlarge, new TweenParms().Prop("localPosition", new Vector3(0, updis, 0), true)));
		seq.AppendInterval(t_shrink);
		seq.Play();
		m_tweenComponents.Add(seq);

		// Only the up piece animates in this mode, so the other pieces are switched off.
		smokeRenderer_down.gameObject.SetActive(false);
		smokePiece_left.gameObject.SetActive(false);
		smokePiece_right.gameObject.SetActive(false);

		Sequence upSeq = new Sequence(new SequenceParms().Loops(-1));
		// Swells the up piece to 1.5 over t_enlarge, then holds it for t_shrink.
		upSeq.Append(HOTween.To(smokePiece_up, t_enlarge, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 0f))));
		upSeq.AppendInterval(t_shrink);
		upSeq.Play();
		m_tweenComponents.Add(upSeq);


		// Waits half of t_enlarge, then fades to alpha 0 over the rest of the cycle: with defaults
		// 1.5 + (1.5 + 3) = 6 seconds, matching the other two sequences.
		Sequence upRendSeq = new Sequence(new SequenceParms().Loops(-1));
		upRendSeq.AppendInterval(t_enlarge * 0.5f);
		upRendSeq.Append(HOTween.To(smokeRenderer_up, t_enlarge * 0.5f + t_shrink, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
		upRendSeq.Play();
		m_tweenComponents.Add(upRendSeq);
	}


	//----------------  Normal animation functions --------------------//

	// Overall updown 
	void GroupRising(float _t_enlarge, float _t_shrink, float _dis_up)
	{
		// Same relative rise as the simple path but with an ease-out, so the group slows as it
		// nears the top.
		Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq.Append(HOTween.To(smokeGroup, _t_enlarge, new TweenParms().Prop("localPosition", new Vector3(0, _dis_up, 0), true).Ease(EaseType.EaseOutQuad)));
		seq.AppendInterval(_t_shrink);

		seq.Play();
		m_tweenComponents.Add(seq);

	}

	void UpPieceTween(float _t_enlarge, float _t_shrink)
	{
		// Drawn once, so every loop reuses the same drift, here between 0 and halfHeight upward.
		float rand_updis = Random.Range(0f, halfHeight);
		// seq1 moves and swells the piece over t_enlarge, then shrinks it to 0.1 over t_shrink.
		// seq2 waits t_enlarge and then fades the renderer to half alpha over t_shrink, so the
		// fading matches the shrinking.
		Sequence seq1 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		Sequence seq2 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq1.Append(HOTween.To(smokePiece_up, _t_enlarge, new TweenParms().Prop("localPosition", new Vector3(0, rand_updis, 0), true).Prop("localScale", new Vector3(1.2f, 1.2f, 0)).Ease(EaseType.EaseOutQuad)));
		seq1.Append(HOTween.To(smokePiece_up, _t_shrink, new TweenParms().Prop("localScale", new Vector3(0.1f, 0.1f, 0)).Ease(EaseType.EaseInQuad)));

		seq2.AppendInterval(_t_enlarge);
		seq2.Append(HOTween.To(smokeRenderer_up, _t_shrink, new TweenParms().Prop("color", new Color(1, 1, 1, 0.5f)).Ease(EaseType.EaseInQuad)));

		seq1.Play();
		m_tweenComponents.Add(seq1);
		seq2.Play();
		m_tweenComponents.Add(seq2);
	}

	void DownPieceTween(float _t_enlarge, float _t_shrink)
	{
		// The added 0.1 sets a minimum drop: with halfHeight 0.07 the value is 0.1 to 0.17, and
		// the piece moves down half of it, 0.05 to 0.085.
		float rand_updis = Random.Range(0f, halfHeight) + 0.1f;
		Sequence seq1 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		Sequence seq2 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq1.Append(HOTween.To(smokePiece_down, _t_enlarge, new TweenParms().Prop("localPosition", new Vector3(0, -rand_updis * 0.5f, 0), true).Prop("localScale", new Vector3(1.1f, 1.1f, 0)).Ease(EaseType.EaseOutQuad)));
		seq1.Append(HOTween.To(smokePiece_down, _t_shrink, new TweenParms().Prop("localScale", new Vector3(0.1f, 0.1f, 0)).Ease(EaseType.EaseInQuad)));

		seq2.AppendInterval(_t_enlarge);
		seq2.Append(HOTween.To(smokeRenderer_down, _t_shrink, new TweenParms().Prop("color", new Color(1, 1, 1, 0.5f)).Ease(EaseType.EaseInQuad)));

		seq1.Play();
		m_tweenComponents.Add(seq1);
		seq2.Play();
		m_tweenComponents.Add(seq2);
	}

	void LeftPieceTween(float _t_enlarge, float _t_shrink)
	{
		// The piece moves down by up to halfHeight and left by 0.15 plus up to halfWidth, which is
		// 0.15 to 0.22 with the defaults.
		float rand_updis_left = Random.Range(0f, halfHeight);
		float rand_dis_left = Random.Range(0f, halfWidth) + 0.15f;
		Sequence seq1 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq1.Append(HOTween.To(smokePiece_left, _t_enlarge, new TweenParms().Prop("localPosition", new Vector3(-rand_dis_left, -rand_updis_left, 0), true).Prop("localScale", new Vector3(1.1f, 1.1f, 0)).Ease(EaseType.EaseOutQuad)));
		seq1.Append(HOTween.To(smokePiece_left, _t_shrink, new TweenParms().Prop("localScale", new Vector3(0.1f, 0.1f, 0)).Ease(EaseType.EaseInQuad)));

		Sequence seq2 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq2.AppendInterval(_t_enlarge);
		seq2.Append(HOTween.To(smokeRenderer_left, _t_shrink, new TweenParms().Prop("color", new Color(1, 1, 1, 0.5f)).Ease(EaseType.EaseInQuad)));

		seq1.Play();
		m_tweenComponents.Add(seq1);
		seq2.Play();
		m_tweenComponents.Add(seq2);
	}

	void RightPieceTween(float _t_enlarge, float _t_shrink)
	{
		// Mirrors the left piece, with the same ranges but a positive sideways offset.
		float rand_updis_right = Random.Range(0f, halfHeight);
		float rand_dis_right = Random.Range(0f, halfWidth) + 0.15f;
		Sequence seq1 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq1.Append(HOTween.To(smokePiece_right, _t_enlarge, new TweenParms().Prop("localPosition", new Vector3(rand_dis_right, -rand_updis_right, 0), true).Prop("localScale", new Vector3(1.1f, 1.1f, 0)).Ease(EaseType.EaseOutQuad)));
		seq1.Append(HOTween.To(smokePiece_right, _t_shrink, new TweenParms().Prop("localScale", new Vector3(0.1f, 0.1f, 0)).Ease(EaseType.EaseInQuad)));

		Sequence seq2 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		seq2.AppendInterval(_t_enlarge);
		seq2.Append(HOTween.To(smokeRenderer_right, _t_shrink, new TweenParms().Prop("color", new Color(1, 1, 1, 0.5f)).Ease(EaseType.EaseInQuad)));
		seq1.Play();
		m_tweenComponents.Add(seq1);
		seq2.Play();
		m_tweenComponents.Add(seq2);
	}

}
