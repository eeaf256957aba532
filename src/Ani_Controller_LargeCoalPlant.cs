/*
 * Runs the coal plant's animation: when active, three coroutines clone the smoke prefab into three
 * stacks at a fixed interval and a looping HOTween sequence flashes the icon sprite; when
 * inactive, the stacks and icon are hidden instead. Each clone's Ani_Controller_Smoke gets the
 * same motion values from this component. The icon tween is kept in a list so OnDestroy can kill
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_LargeCoalPlant : MonoBehaviour {

	/// <summary>
	/// Read once in Start, so changing it later does not change an animation that has already
	/// begun.
	/// </summary>
	public enum AnimationStates
	{
		none,
		active,
	}
	
	public GameObject m_smokePrefab;
	[SerializeField] private Vector3 m_smokeOneScale;
	[SerializeField] private Vector3 m_smokeTwoScale;
	[SerializeField] private Vector3 m_smokeThreeScale;
	
	public Transform smokeParent_1;
	public Transform smokeParent_2;
	public Transform smokeParent_3;
	
	public SpriteRenderer eIconSr;
	
	public int smokeNum = 3;
	
	/// <summary>
	/// Seconds waited after each spawn, so the first puff of every stack appears right away in
	/// Start.
	/// </summary>
	public float t_emitInterval = 2;
	
	public float updis = 0.5f;
	public float halfHeight = 0.07f;
	public float halfWidth = 0.07f;
	public float t_enlarge = 3;
	public float t_shrink = 1;
	
	public AnimationStates currentAniState = AnimationStates.active;

	/// <summary>
	/// Holds the looping icon sequence so OnDestroy can kill it and the endless loop does not
	/// outlive this object.
	/// </summary>
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

	private void OnDestroy() {
        for (int i = 0; i < m_tweenComponents.Count; i++) {
            HOTween.Kill(m_tweenComponents[i]);
        }
        m_tweenComponents.Clear();
    }

	void Start ()
	{
		switch (currentAniState) {
		case AnimationStates.active:
			EIconFlash();
			StartCoroutine(GenerateSmoke_1());
			StartCoroutine(GenerateSmoke_2());
			StartCoroutine(GenerateSmoke_3());
			break;
		// No coroutine or tween starts on this path, so the tween list stays empty.
		case AnimationStates.none:
			smokeParent_1.gameObject.SetActive(false);
			smokeParent_2.gameObject.SetActive(false);
			smokeParent_3.gameObject.SetActive(false);
			eIconSr.enabled = false;
			break;	
		}
	}

	/// <summary>
	/// Spawns smokeNum clones one interval apart: with 3 and 2 s, clones appear at 0, 2 and 4 s and
	/// the coroutine ends at 6 s; a smokeNum of 0 or less spawns nothing.
	/// </summary>
	IEnumerator GenerateSmoke_1()
	{
		int i = 0;
		while (i < smokeNum) {
			GameObject newSmoke = (GameObject)Instantiate(m_smokePrefab);
			// Parenting first makes the zero position and the scale below relative to
			// smokeParent_1, so each clone starts at that stack's origin.
			newSmoke.transform.parent = smokeParent_1;
			newSmoke.transform.localPosition = Vector3.zero;
			newSmoke.transform.localScale = m_smokeOneScale;
			
			// The prefab must carry an Ani_Controller_Smoke component, or this throws and the
			// coroutine stops.
			newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = this.updis;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = this.halfHeight;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = this.halfWidth;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = this.t_enlarge;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = this.t_shrink;
			
			yield return new WaitForSeconds(t_emitInterval);
			i++;
		}
	}

	IEnumerator GenerateSmoke_2()
	{
		int i = 0;
		while (i < smokeNum) {
			GameObject newSmoke = (GameObject)Instantiate(m_smokePrefab);
			newSmoke.transform.parent = smokeParent_2;
			newSmoke.transform.localPosition = Vector3.zero;
			newSmoke.transform.localScale = m_smokeTwoScale;
			
			newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = this.updis;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = this.halfHeight;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = this.halfWidth;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = this.t_enlarge;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = this.t_shrink;
			
			yield return new WaitForSeconds(t_emitInterval);
			i++;
		}
	}

	IEnumerator GenerateSmoke_3()
	{
		int i = 0;
		while (i < smokeNum) {
			GameObject newSmoke = (GameObject)Instantiate(m_smokePrefab);
			newSmoke.transform.parent = smokeParent_3;
			newSmoke.transform.localPosition = Vector3.zero;
			newSmoke.transform.localScale = m_smokeThreeScale;
			
			newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = this.updis;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = this.halfHeight;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = this.halfWidth;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = this.t_enlarge;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = this.t_shrink;
			
			yield return new WaitForSeconds(t_emitInterval);
			i++;
		}
	}

	void EIconFlash() {
		Sequence eIconFlashSequence = new Sequence(new SequenceParms()
			.Loops(-1, LoopType.Restart));
		
		// Fades alpha to 0 in 0.2 s; four yoyo loops run out, in, out, in for 0.8 s and end back
		// at the starting color.
		eIconFlashSequence.Append(HOTween.To(eIconSr, 0.2f, new TweenParms()
			.Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
		
		// Pause after the flashes, so one cycle lasts about 10.8 s before the sequence restarts.
		eIconFlashSequence.AppendInterval(10);
		
		eIconFlashSequence.Play();
		m_tweenComponents.Add(eIconFlashSequence);
	}
}
