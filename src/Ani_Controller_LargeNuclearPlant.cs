/*
 * Animates the nuclear plant: in the active state three coroutines each configure a smoke object,
 * wait one interval, then clone it into its stack a set number of times, and a looping HOTween
 * sequence flashes the icon. In the none state the three stacks and the icon are hidden. Unlike
 * the prefab-based plants, each stack clones its own smoke object, places clones at the parent's
 * world position and sets no scale. OnDestroy kills the recorded icon tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_LargeNuclearPlant : MonoBehaviour {

	public enum AnimationStates
	{
		none,
		active,
	}

	/// <summary>
	/// Each object is both given motion values directly and used as the source for that stack's
	/// clones.
	/// </summary>
	public GameObject smokePro_1;
	public GameObject smokePro_2;
	public GameObject smokePro_3;

	public Transform smokeParent_1;
	public Transform smokeParent_2;
	public Transform smokeParent_3;

	/// <summary>
	/// Has no initializer, so a newly added component has 0 and makes no clones until set in the
	/// Inspector.
	/// </summary>
	public int smokeNum;


	public SpriteRenderer eIconSr;
	/// <summary>
	/// Also used as the delay before the first clone, so cloning starts one interval after Start.
	/// </summary>
	public float t_emitInterval = 3;

	public float updis = 0.2f;
	public float halfHeight = 0.07f;
	public float halfWidth = 0.1f;
	public float t_enlarge = 6;
	public float t_shrink = 3;

	public AnimationStates currentAniState = AnimationStates.active;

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
		// The code before each coroutine's first yield runs inside StartCoroutine, so all three
		// smoke objects are configured before the icon flash begins.
		case AnimationStates.active:
			StartCoroutine(GenerateSmoke_1());
			StartCoroutine(GenerateSmoke_2());
			StartCoroutine(GenerateSmoke_3());
			EIconFlash();
			break;
		case AnimationStates.none:
			smokeParent_1.gameObject.SetActive(false);
			smokeParent_2.gameObject.SetActive(false);
			smokeParent_3.gameObject.SetActive(false);
			eIconSr.enabled = false;
			break;
		}

	}

	/// <summary>
	/// With interval 3 s and smokeNum 2, smokePro_1 is set up at 0 s, clones appear at 3 and 6 s,
	/// and the routine ends at 9 s.
	/// </summary>
	IEnumerator GenerateSmoke_1()
	{
		// Sets values on the source object itself, so it has them even when smokeNum is 0.
		smokePro_1.GetComponent<Ani_Controller_Smoke>().Updis = this.updis;
		smokePro_1.GetComponent<Ani_Controller_Smoke>().HalfHeight = this.halfHeight;
		smokePro_1.GetComponent<Ani_Controller_Smoke>().HalfWidth = this.halfWidth;
		smokePro_1.GetComponent<Ani_Controller_Smoke>().T_enlarge = this.t_enlarge;
		smokePro_1.GetComponent<Ani_Controller_Smoke>().T_shrink = this.t_shrink;

		yield return new WaitForSeconds(t_emitInterval);

		int i = 0;
		while (i < smokeNum) {
			GameObject newSmoke = (GameObject)Instantiate(smokePro_1);
			newSmoke.transform.parent = smokeParent_1;
			// World position is copied from the parent; the clone's scale is not set here.
			newSmoke.transform.position = smokeParent_1.position;
			// Values are assigned again on the clone, so it gets these settings whatever
			// Instantiate copied.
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
		smokePro_2.GetComponent<Ani_Controller_Smoke>().Updis = this.updis;
		smokePro_2.GetComponent<Ani_Controller_Smoke>().HalfHeight = this.halfHeight;
		smokePro_2.GetComponent<Ani_Controller_Smoke>().HalfWidth = this.halfWidth;
		smokePro_2.GetComponent<Ani_Controller_Smoke>().T_enlarge = this.t_enlarge;
		smokePro_2.GetComponent<Ani_Controller_Smoke>().T_shrink = this.t_shrink;

		yield return new WaitForSeconds(t_emitInterval);

		int i = 0;
		while (i < smokeNum) {
			GameObject newSmoke = (GameObject)Instantiate(smokePro_2);
			newSmoke.transform.parent = smokeParent_2;
			newSmoke.transform.position = smokeParent_2.position;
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
		smokePro_3.GetComponent<Ani_Controller_Smoke>().Updis = this.updis;
		smokePro_3.GetComponent<Ani_Controller_Smoke>().HalfHeight = this.halfHeight;
		smokePro_3.GetComponent<Ani_Controller_Smoke>().HalfWidth = this.halfWidth;
		smokePro_3.GetComponent<Ani_Controller_Smoke>().T_enlarge = this.t_enlarge;
		smokePro_3.GetComponent<Ani_Controller_Smoke>().T_shrink = this.t_shrink;

		yield return new WaitForSeconds(t_emitInterval);

		int i = 0;
		while (i < smokeNum) {
			GameObject newSmoke = (GameObject)Instantiate(smokePro_3);
			newSmoke.transform.parent = smokeParent_3;
			newSmoke.transform.position = smokeParent_3.position;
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

		// Four 0.2 s yoyo loops fade the icon out and back twice, ending at its starting color
		// before the 10 s pause.
		eIconFlashSequence.Append(HOTween.To(eIconSr, 0.2f, new TweenParms()
			.Prop("color", new Color(1, 1, 1, 0)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));

		eIconFlashSequence.AppendInterval(10);

		eIconFlashSequence.Play();
		m_tweenComponents.Add(eIconFlashSequence);
	}
}
