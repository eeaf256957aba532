/*
 * Runs a dolphin surfacing cycle next to a boat that bobs and rocks endlessly. The coroutine plays
 * a rise-and-dive sequence together with a shadow fade, waits a random time, rewinds both and
 * repeats. BoatTween starts two infinite yoyo tweens on the boat. All four tweens go into
 * m_tweenComponents so OnDestroy can kill them.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_DolphinWatching : MonoBehaviour 
{
	public Transform dolphin;
	public Transform boat;
	
    public float t_move = 3f;
    public float t_stay = 5f;
    public float d_move = 0.15f;
	public float d_boat = 0.04f;
	public float angle_boat = 10;
	public float t_boatUp = 2f;
	public float t_boatRotate = 2f;
	
	public SpriteRenderer shadow;
	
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
		BoatTween();
	}
	

	IEnumerator TweenCoroutine()
	{
		// dolphin position up and down
		Sequence dolphinPos = new Sequence();
		// Without this, the sequences would be destroyed on completion and the later Rewind and
		// Play calls would act on dead tweens.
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
			// Random wait of one to two sequence lengths; with the defaults of 3+5+3 = 11 seconds,
			// that is 11 to 22 seconds per cycle.
			yield return new WaitForSeconds(UnityEngine.Random.Range(dolphinPos.fullDuration,dolphinPos.fullDuration*2));
			dolphinPos.Rewind();
			dolphinColor.Rewind();
		}
	}
	/// <summary>
	/// The bob is relative: the boat rises d_boat over t_boatUp and sinks back, forever.
	/// </summary>
	void BoatTween()
	{
		// boat up and down
		Tweener tUpDown = HOTween.To(boat,t_boatUp,new TweenParms().Prop("localPosition",new Vector3(0,d_boat,0),true).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
		
		// boat rotate
		boat.eulerAngles = new Vector3(0,0,-angle_boat);
		// The boat is first tilted to -angle_boat, so the relative 2*angle_boat yoyo rocks it
		// between -10 and +10 degrees with the default 10.
		Tweener tRotate = HOTween.To(boat,t_boatRotate,new TweenParms().Prop("localEulerAngles",new Vector3(0,0,2*angle_boat),true).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
		
		m_tweenComponents.Add(tUpDown);
		m_tweenComponents.Add(tRotate);
	}
}
