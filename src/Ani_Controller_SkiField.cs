/*
 * Runs looping path animations for three cages and a person, all started once from Start. Each
 * cage gets two sequences: a yoyo move along its HOPath and a restart loop that tweens its sprite
 * to half-transparent white as the forward move ends. The cages differ in object and in a start
 * delay of 0, 1 or 2 × t_delayCage. The person loops along its own path while a parallel sequence
 * flips its facing three times per lap. Each top-level tween goes into m_tweenComponents so
 * OnDestroy can kill it.
 */
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Path;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

public class Ani_Controller_SkiField : MonoBehaviour {
	public GameObject cage_1;
	public GameObject cage_2;
	public GameObject cage_3;
	public GameObject people;

	/// <summary>
	/// Seconds for one pass along a cage path, so a yoyo round trip takes 2 × t_cageMove; keep it
	/// above 0.1 so the fade sequences' trailing interval is not negative.
	/// </summary>
	public float t_cageMove = 10f;
	public float t_delayCage = 5f;
	public float t_peopleMove = 10;
	public float t_people_1 = 1;
	public float t_people_2 = 1;
	public float t_people_3 = 1;

	/// <summary>
	/// Holds only top-level tweens and sequences; tweens appended into a sequence are not listed on
	/// their own.
	/// </summary>
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	void OnDestroy()
	{
		// Every tween this unit starts is in this list.
		for (var i = 0; i < m_tweenComponents.Count; i++) {
			HOTween.Kill (m_tweenComponents [i]);
		}
		m_tweenComponents.Clear ();
	}
	
	void Start () {
		CageTween_1 ();
		CageTween_2 ();
		CageTween_3 ();
		PeopleTween ();
	}
	
	void CageTween_1()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Yoyo));
		PlugVector3Path path = cage_1.GetComponent<HOPath>().MakePlugVector3Path().Is2D(false);
		sequence.Append (HOTween.To (cage_1.transform, t_cageMove, new TweenParms ().Prop ("localPosition", path).Ease (EaseType.EaseInOutQuad)));

		// With the default t_cageMove of 10, the fade runs from 10 s to 10.1 s and is followed by
		// 9.9 s of waiting. That gives a 20 s loop matching the move's there-and-back period, so
		// the fade lands each time the cage reaches the far end.
		float tDis = 0.1f;

		Sequence sequenceDis = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		sequenceDis.AppendInterval (t_cageMove);
		sequenceDis.Append (HOTween.To(cage_1.GetComponent<SpriteRenderer>(), tDis, new TweenParms().Prop ("color", new Color(1f, 1f, 1f, 0.5f)).Ease (EaseType.EaseInOutQuad)));
		sequenceDis.AppendInterval (t_cageMove - tDis);

		sequence.Play ();
		m_tweenComponents.Add (sequence);
		sequenceDis.Play ();
		m_tweenComponents.Add (sequenceDis);
	}

	void CageTween_2()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Yoyo));
		PlugVector3Path path = cage_2.GetComponent<HOPath>().MakePlugVector3Path().Is2D(false);
		sequence.AppendInterval (t_delayCage);
		sequence.Append (HOTween.To (cage_2.transform, t_cageMove, new TweenParms ().Prop ("localPosition", path).Ease (EaseType.EaseInOutQuad)));
		
		float tDis = 0.1f;
		
		Sequence sequenceDis = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		// Offsets the fade by the same delay as the move; the move repeats that delay on the way
		// back, so the fade waits it out again and both keep a period of 2 × (t_delayCage + t_cageMove).
		sequenceDis.AppendInterval (t_delayCage);
		sequenceDis.AppendInterval (t_cageMove);
		sequenceDis.Append (HOTween.To(cage_2.GetComponent<SpriteRenderer>(), tDis, new TweenParms().Prop ("color", new Color(1f, 1f, 1f, 0.5f)).Ease (EaseType.EaseInOutQuad)));
		sequenceDis.AppendInterval (t_cageMove - tDis);
		sequenceDis.AppendInterval (t_delayCage);
		
		sequence.Play ();
		m_tweenComponents.Add (sequence);
		sequenceDis.Play ();
		m_tweenComponents.Add (sequenceDis);
	}

	void CageTween_3()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Yoyo));
		PlugVector3Path path = cage_3.GetComponent<HOPath>().MakePlugVector3Path().Is2D(false);
		// Cage 3 waits twice the delay, 10 s by default, so its round trip is 2 × (10 + 10) = 40
		// s; the fade sequence below pads both ends by the same doubled delay to keep that period.
		sequence.AppendInterval (t_delayCage * 2f);
		sequence.Append (HOTween.To (cage_3.transform, t_cageMove, new TweenParms ().Prop ("localPosition", path).Ease (EaseType.EaseInOutQuad)));
		
		float tDis = 0.1f;
		
		Sequence sequenceDis = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		sequenceDis.AppendInterval (t_delayCage * 2f);
		sequenceDis.AppendInterval (t_cageMove);
		sequenceDis.Append (HOTween.To(cage_3.GetComponent<SpriteRenderer>(), tDis, new TweenParms().Prop ("color", new Color(1f, 1f, 1f, 0.5f)).Ease (EaseType.EaseInOutQuad)));
		sequenceDis.AppendInterval (t_cageMove - tDis);
		sequenceDis.AppendInterval (t_delayCage * 2f);
		
		sequence.Play ();
		m_tweenComponents.Add (sequence);
		sequenceDis.Play ();
		m_tweenComponents.Add (sequenceDis);
	}

	void PeopleTween()
	{
		PlugVector3Path path = people.GetComponent<HOPath>().MakePlugVector3Path().Is2D(false);
		// The move restarts every t_peopleMove seconds, and the facing sequence below is padded to
		// the same length, so the turns happen at the same points on each lap.
		m_tweenComponents.Add (HOTween.To (people.transform, t_peopleMove, new TweenParms ().Prop ("localPosition", path).Ease (EaseType.EaseInOutQuad).Loops (-1, LoopType.Restart)));

		Sequence sequenceDis = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		sequenceDis.AppendInterval (t_people_1);
		sequenceDis.Append(HOTween.To(people.transform, 0.1f, new TweenParms().Prop ("localEulerAngles", new Vector3(0, 180f, 0)).Ease (EaseType.EaseInOutQuad)));
		sequenceDis.AppendInterval (t_people_2);
		sequenceDis.Append(HOTween.To(people.transform, 0.1f, new TweenParms().Prop ("localEulerAngles", new Vector3(0, 0f, 0)).Ease (EaseType.EaseInOutQuad)));
		sequenceDis.AppendInterval (t_people_3);
		sequenceDis.Append(HOTween.To(people.transform, 0.1f, new TweenParms().Prop ("localEulerAngles", new Vector3(0, 180f, 0)).Ease (EaseType.EaseInOutQuad)));
		// Pads the turn sequence to exactly t_peopleMove, with 0.3 covering the three 0.1 s turns:
		// 10 − 1 − 1 − 1 − 0.3 = 6.7 with defaults, and the turns start at 1, 2.1 and 3.2 s. The
		// three waits plus 0.3 must not exceed t_peopleMove.
		sequenceDis.AppendInterval (t_peopleMove - t_people_1 - t_people_2 - t_people_3 - 0.3f);

		sequenceDis.Play ();
		m_tweenComponents.Add (sequenceDis);
	}
}
