/*
 * Drives a cow sprite that switches at random between a standing and an eating pose. Start records
 * the head's starting rotation and launches AnimatedCow, which on each cycle calls StateChange to
 * maybe flip the state, then StateDisplay to pick which body and head renderers are visible. When
 * the cow is eating, StateDisplay also starts an endless yoyo swing on the head. After a random
 * hold, the head's tweens are killed and one destroyed entry is pruned from m_tweenComponents.
 * OnDestroy kills whatever tweens remain in that list.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_Cow : MonoBehaviour {
	public SpriteRenderer bodyStand;
	public SpriteRenderer bodyEat;
	public SpriteRenderer headStand;
	public SpriteRenderer headEat;
	
	public Transform ani_head;
	
	/// <summary>
	/// Upper bound in seconds for each hold; the lower bound is 60% of it, so the default 10 gives
	/// a random 6 to 10 seconds, followed by a fixed 2-second pause.
	/// </summary>
	public float t_interval = 10f;
	public CowBehaviors cowBehavior = CowBehaviors.stand;

	public enum CowBehaviors
	{
		none,
		stand,
		eat
	}
	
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
		
		// Captured once so every eating cycle restarts the head swing from this same angle.
		Quaternion Q_head = ani_head.rotation;
		StartCoroutine(AnimatedCow(t_interval,Q_head));
	}
	void StateChange()
	{

		// Flips between stand and eat half the time; a cow in none stays in none.
		if (UnityEngine.Random.value > 0.5f)
		{
			switch (cowBehavior)
			{
				case CowBehaviors.none:
					cowBehavior = CowBehaviors.none;
					break;
				case CowBehaviors.eat:
					cowBehavior = CowBehaviors.stand;
					break;
				case CowBehaviors.stand:
					cowBehavior = CowBehaviors.eat;
					break;
			}
		}
		
	}
	
	void StateDisplay(Quaternion _Q_head)
	{
		switch (cowBehavior)
		{
			case CowBehaviors.none:
				bodyEat.enabled = false;
				headEat.enabled = false;
			
				bodyStand.enabled = true;
				headStand.enabled = true;
				break;
			case CowBehaviors.eat:
				bodyEat.enabled = true;
				headEat.enabled = true;
				
				bodyStand.enabled = false;
				headStand.enabled = false;
			
				ani_head.rotation = _Q_head;

				// head
				Tweener t_tween = HOTween.To(ani_head,3f,new TweenParms().Prop("localEulerAngles",new Vector3(0,0,16),true).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
				m_tweenComponents.Add(t_tween);
				
				break;
			case CowBehaviors.stand:
				bodyEat.enabled = false;
				headEat.enabled = false;
			
				bodyStand.enabled = true;
				headStand.enabled = true;
				break;
		}
	
	}
	
	IEnumerator AnimatedCow(float _t_interval, Quaternion _Q_head)
	{
		while (true)
		{
			StateChange();
			StateDisplay(_Q_head);
			
			float t_random = UnityEngine.Random.Range(_t_interval * 0.6f, _t_interval);
			yield return new WaitForSeconds(t_random);
			// Kills every tween on the head, including the looping swing, before the next state is
			// shown.
			HOTween.Kill(ani_head);
			
			for (int i = 0; i < m_tweenComponents.Count; ++i)
			{
				if (m_tweenComponents[i].destroyed)
				{
					m_tweenComponents.RemoveAt(i);
					break;
				}
			}
			yield return new WaitForSeconds(2f);
			yield return null;
		}
	}
	
		
}
