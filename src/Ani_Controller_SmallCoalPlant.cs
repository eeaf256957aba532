/*
 * Animates a small coal plant. In the active state it loops a flashing icon and spawns smokeNum
 * smoke copies, one every t_emitInterval seconds; in the none state it hides the smoke parent and
 * the icon instead. Each copy is parented under smokeParent at its local origin, scaled to
 * m_smokeScale, and handed the rise and size settings through its Ani_Controller_Smoke component.
 * The icon sequence is kept in m_tweenComponents for OnDestroy to kill.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class Ani_Controller_SmallCoalPlant : MonoBehaviour {
	public GameObject m_smokePrefab;
	[SerializeField] private Vector3 m_smokeScale;
	public Transform smokeParent;
	public SpriteRenderer eIconSr;

	public int smokeNum = 3;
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

			// The wait comes after each spawn, so the first smoke appears at once; with defaults
			// three smokes appear at 0, 5 and 10 s.
			yield return new WaitForSeconds (t_emitInterval);
		}
	}

	void EIconFlash()
	{
		Sequence sequence = new Sequence (new SequenceParms ().Loops (-1, LoopType.Restart));
		// Four 0.2 s yoyo loops take alpha out, back, out and back, ending at the starting color.
		// With the 10 s pause after them, the burst repeats every 10.8 s.
		sequence.Append (HOTween.To (eIconSr, 0.2f, new TweenParms ().Prop ("color", new Color (1f, 1f, 1f, 0f)).Ease (EaseType.EaseOutQuad).Loops (4, LoopType.Yoyo)));
		sequence.AppendInterval (10f);
		sequence.Play ();
		m_tweenComponents.Add (sequence);
	}
}
