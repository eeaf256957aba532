/*
 * Animates a small nuclear plant. Unlike the other plants, it first applies the smoke settings to
 * the smokePro object itself, then waits one interval before cloning smokeNum copies. Each copy is
 * placed at smokeParent's world position, and no scale is assigned to it. When the state is none,
 * the smoke parent and the icon are hidden. OnDestroy kills the icon sequence kept in
 * m_tweenComponents.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class Ani_Controller_SmallNuclearPlant : MonoBehaviour {
	public GameObject smokePro;
	public Transform smokeParent;
	/// <summary>
	/// Has no default in code, so at 0 only smokePro is configured and no copies are made.
	/// </summary>
	public int smokeNum;
	public SpriteRenderer eIconSr;
	
	public float t_emitInterval = 5f;
	public float updis = 0.3f;
	public float halfHeight = 0.07f;
	public float halfWidth = 0.07f;
	public float t_enlarge = 3f;
	public float t_shrink = 3f;
	
	public enum AnimationStates{
		none,
		active
	};
	public AnimationStates currentAniState = AnimationStates.active;
	
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();
	
	void OnDestroy()
	{
		for (var i = 0; i < m_tweenComponents.Count; i++) {
			HOTween.Kill (m_tweenComponents [i]);
		}
		m_tweenComponents.Clear ();
	}
	
	void Start () {
		switch (currentAniState) {
		case AnimationStates.active:
			// StartCoroutine runs the coroutine up to its first wait right away, so smokePro is
			// configured during Start, before the flash sequence is created.
			StartCoroutine (GenerateSmoke ());
			EIconFlash ();
			break;
		case AnimationStates.none:
			smokeParent.gameObject.SetActive (false);
			eIconSr.enabled = false;
			break;
		}
	}
	
	IEnumerator GenerateSmoke()
	{
		smokePro.GetComponent<Ani_Controller_Smoke> ().Updis = updis;
		smokePro.GetComponent<Ani_Controller_Smoke> ().HalfHeight = halfHeight;
		smokePro.GetComponent<Ani_Controller_Smoke> ().HalfWidth = halfWidth;
		smokePro.GetComponent<Ani_Controller_Smoke> ().T_enlarge = t_enlarge;
		smokePro.GetComponent<Ani_Controller_Smoke> ().T_shrink = t_shrink;
		// With the defaults, smokePro is configured at 0 s and the copies appear at 5, 10 and so
		// on, one per interval.
		yield return new WaitForSeconds (t_emitInterval);

		for ( var i = 0; i < smokeNum; i++) {
			GameObject newSmoke = (GameObject)Instantiate (smokePro);
			newSmoke.transform.parent = smokeParent;
			newSmoke.transform.position = smokeParent.position;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().Updis = updis;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().HalfHeight = halfHeight;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().HalfWidth = halfWidth;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().T_enlarge = t_enlarge;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().T_shrink = t_shrink;
			
			yield return new WaitForSeconds (t_emitInterval);
		}
	}
	
	void EIconFlash()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		// Four 0.2 s yoyo fades, then a 10 s pause, repeat endlessly.
		sequence.Append (HOTween.To (eIconSr, 0.2f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f)).Ease (EaseType.EaseOutQuad).Loops (4, LoopType.Yoyo)));
		sequence.AppendInterval (10f);
		sequence.Play ();
		m_tweenComponents.Add (sequence);
	}
}
