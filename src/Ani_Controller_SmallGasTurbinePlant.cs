/*
 * Animates a small gas turbine plant with a shorter emit interval, higher rise and faster shrink
 * than the coal plant's defaults. When active, it flashes the icon in repeating bursts and spawns
 * smokeNum smoke copies under smokeParent, configuring each copy's Ani_Controller_Smoke right
 * after it is created. When the state is none, the smoke parent and the icon are hidden and
 * nothing is animated. OnDestroy kills the icon sequence stored in m_tweenComponents.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class Ani_Controller_SmallGasTurbinePlant : MonoBehaviour {
	public GameObject m_smokePrefab;
	[SerializeField] private Vector3 m_smokeScale;
	public Transform smokeParent;
	public SpriteRenderer eIconSr;

	public int smokeNum = 3;
	public float t_emitInterval = 2f;
	public float updis = 0.7f;
	public float halfHeight = 0.07f;
	public float halfWidth = 0.07f;
	public float t_enlarge = 3f;
	public float t_shrink = 1f;

	public enum AnimationStates{
		none,
		active
	};
	/// <summary>
	/// In this class it is read only in Start, so changing it later does not start or stop the
	/// animation.
	/// </summary>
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
			EIconFlash ();
			StartCoroutine (GenerateSmoke ());
			break;
		case AnimationStates.none:
			smokeParent.gameObject.SetActive (false);
			eIconSr.enabled = false;
			break;
		}
	}

	IEnumerator GenerateSmoke()
	{
		for ( var i = 0; i < smokeNum; i++) {
			GameObject newSmoke = (GameObject)Instantiate (m_smokePrefab);
			newSmoke.transform.parent = smokeParent;
			newSmoke.transform.localPosition = Vector3.zero;
			newSmoke.transform.localScale = m_smokeScale;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().Updis = updis;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().HalfHeight = halfHeight;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().HalfWidth = halfWidth;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().T_enlarge = t_enlarge;
			newSmoke.GetComponent<Ani_Controller_Smoke> ().T_shrink = t_shrink;
			
			// With the default two-second interval, three smokes appear at 0, 2 and 4 s, and the
			// coroutine ends after the final wait.
			yield return new WaitForSeconds (t_emitInterval);
		}
	}
	
	void EIconFlash()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		// The burst is 0.8 s of flashing followed by a 10 s pause, after which the sequence
		// restarts.
		sequence.Append (HOTween.To (eIconSr, 0.2f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f)).Ease (EaseType.EaseOutQuad).Loops (4, LoopType.Yoyo)));
		sequence.AppendInterval (10f);
		sequence.Play ();
		m_tweenComponents.Add (sequence);
	}
}
