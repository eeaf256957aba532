/*
 * Makes one bulb rise, swell and fade in an endless cycle, then jump to a new random spot and
 * start again. Start records the local position and runs a coroutine that builds a move sequence
 * and a colour sequence once. The coroutine plays both, waits until both finish, rewinds them and
 * resets the bulb. The settings come through the properties and must be set before Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Cotroller_Bulb : MonoBehaviour
{
	public Transform bulbTs;
	public SpriteRenderer bulbSr;

	private float t_delay = 3f;
	private float t_up = 3f;
	private float t_enlarge = 1f;
	private float t_interval = 0.5f;

	private float dis_up = 0.3f;
	private float dis_scale = 2f;

	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	public float T_delay
	{
		get { return t_delay; }
		set { t_delay = value; }
	}

	public float T_up
	{
		get { return t_up; }
		set { t_up = value; }
	}

	public float T_enlarge
	{
		get { return t_enlarge; }
		set { t_enlarge = value; }
	}

	public float T_interval
	{
		get { return t_interval; }
		set { t_interval = value; }
	}

	public float Dis_up
	{
		get { return dis_up; }
		set { dis_up = value; }
	}

	public float Dis_scale
	{
		get { return dis_scale; }
		set { dis_scale = value; }
	}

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
		Vector3 iniPos = transform.localPosition;
		StartCoroutine (BulbTween (iniPos));
	}

	IEnumerator BulbTween(Vector3 iniPos)
	{
		// AutoKill(false) keeps the sequence alive after it completes, so the loop below can
		// rewind and replay it.
		Sequence bulbMove = new Sequence(new SequenceParms().AutoKill(false));
		// Drawn once and shared by both sequences so movement and colour start together; every
		// cycle reuses this same delay.
		float t_delayRandom = Random.Range(0f, t_delay);
		bulbMove.AppendInterval(t_delayRandom);
		bulbMove.Append(HOTween.To(bulbTs, t_up, new  TweenParms().Prop("localPosition", new Vector3(0, dis_up, 0), true).Ease(EaseType.Linear)));
		// The colour sequence has no such pause. Its fade-out over t_enlarge starts while the bulb
		// waits here and ends t_interval before the scale tween does: with defaults, 3 + 1 against
		// 3 + 0.5 + 1 seconds after the delay.
		bulbMove.AppendInterval(t_interval);
		bulbMove.Append(HOTween.To(bulbTs, t_enlarge, new TweenParms().Prop("localScale", new Vector3(dis_scale, dis_scale, 1f)).Ease(EaseType.Linear)));
		m_tweenComponents.Add(bulbMove);

		Sequence bulbColor = new Sequence(new SequenceParms().AutoKill(false));
		bulbColor.AppendInterval(t_delayRandom);
		bulbColor.Append(HOTween.To(bulbSr, t_up, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).Ease(EaseType.Linear)));
		bulbColor.Append(HOTween.To(bulbSr, t_enlarge, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.Linear)));
		m_tweenComponents.Add(bulbColor);

		while(true)
		{
			bulbMove.Play();
			bulbColor.Play();

			// Yields one frame at a time until both sequences are done, so the longer move
			// sequence sets the pace.
			while(!bulbMove.isComplete || !bulbColor.isComplete)
			{
				yield return null;
			}

			bulbMove.Rewind();
			bulbColor.Rewind();
			resetBulb(iniPos);
		}
	}

	void resetBulb(Vector3 iniPos)
	{
		// Picks a spot inside the box given by the absolute values of the starting local position.
		// For (0.4, -0.1, 0), x falls in ±0.4 and y in ±0.1; a zero coordinate always gives 0.
		bulbTs.localPosition = new Vector3(Random.Range(-Mathf.Abs(iniPos.x), Mathf.Abs(iniPos.x)), Random.Range(-Mathf.Abs(iniPos.y), Mathf.Abs(iniPos.y)), iniPos.z);
		bulbTs.localScale = Vector3.one;
		bulbSr.color = new Color(1, 1, 1, 0);
	}
}
