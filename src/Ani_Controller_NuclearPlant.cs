/*
 * Runs the nuclear plant's ambience: two coroutines that spawn smoke puffs from prefabs at fixed
 * intervals under two parent transforms, and a looping flash of an icon sprite. Each smoke
 * instance gets its motion settings copied from this component's fields onto its
 * Ani_Controller_Smoke. When currentAniState is none, Start instead hides both smoke parents and
 * the icon renderer. Only the icon tween is tracked for killing in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 核电站的动画
/// </summary>
public class Ani_Controller_NuclearPlant : MonoBehaviour
{
	public GameObject smokePro_1;
	public GameObject smokePro_2;
	public Transform smokeParent_1;
	public Transform smokeParent_2;
	/// <summary>
	/// This is the number of puffs each emitter spawns before its coroutine ends; with the default
	/// 0, no smoke is instantiated.
	/// </summary>
	public int smokeNum = 0;
    public SpriteRenderer eIconSr;
	public float t_emitInterval = 3f;
	public float updis = 0.2f;
	public float halfHeight = 0.07f;
	public float halfWidth = 0.1f;
    public float t_enlarge = 6f;
    public float t_shrink = 3f;
    public enum AnimationStates
    {
        none,
        active,
    }
    public AnimationStates currentAniState = AnimationStates.active;
	
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();
	
	void OnDestroy()
	{
		for (int i = 0; i < m_tweenComponents.Count; i++)
		{
			HOTween.Kill(m_tweenComponents[i]);
		}
		m_tweenComponents.Clear();
	}
	
    void Start()
    {
        switch (currentAniState)
        {
            case AnimationStates.active:
                StartCoroutine(GenerateSmoke_1());
                StartCoroutine(GenerateSmoke_2());
                EIconFlash();
                break;
            case AnimationStates.none:
                smokeParent_1.gameObject.SetActive(false);
                smokeParent_2.gameObject.SetActive(false);
                eIconSr.enabled = false;
                break;
            default:
                break;
        }
    }
	
    IEnumerator GenerateSmoke_1()
    {
		// Settings are written to the template's component before any spawn, and again onto each
		// instance after Instantiate.
		smokePro_1.GetComponent<Ani_Controller_Smoke>().Updis = updis;
		smokePro_1.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
		smokePro_1.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
        smokePro_1.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
        smokePro_1.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;

        // The first puff appears only after one interval: with smokeNum 3 and t_emitInterval 3,
        // puffs spawn at 3, 6 and 9 s and the coroutine finishes at 12 s.
        yield return new WaitForSeconds(t_emitInterval);
        
        List<GameObject> SmokeGroup_1 = new List<GameObject>();
        for (int i = 0; i < smokeNum; i++)
        {
            GameObject newSmoke = Instantiate(smokePro_1) as GameObject;
			newSmoke.transform.parent = smokeParent_1;
			// World position is copied after parenting so each puff starts at the emitter's
			// origin.
			newSmoke.transform.position = smokeParent_1.position;
			newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = updis;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;
            yield return new WaitForSeconds(t_emitInterval);
        }
    }

    /// <summary>
    /// Mirrors GenerateSmoke_1 for the second prefab and parent with the same timing and settings,
    /// so both emitters run in parallel.
    /// </summary>
    IEnumerator GenerateSmoke_2()
    {
        smokePro_2.GetComponent<Ani_Controller_Smoke>().Updis = updis;
        smokePro_2.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
        smokePro_2.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
        smokePro_2.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
        smokePro_2.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;

        yield return new WaitForSeconds(t_emitInterval);

        List<GameObject> SmokeGroup_2 = new List<GameObject>();
        for (int i = 0; i < smokeNum; i++)
        {
            GameObject newSmoke = Instantiate(smokePro_2) as GameObject;
            newSmoke.transform.parent = smokeParent_2;
            newSmoke.transform.position = smokeParent_2.position;
            newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = updis;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;
            yield return new WaitForSeconds(t_emitInterval);
        }
    }

    void EIconFlash()
    {
        Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        // Loops(4, Yoyo) gives four 0.2 s legs (out, in, out, in), a 0.8 s flicker that ends fully
        // visible; with the 10 s pause, each cycle lasts 10.8 s.
        seq.Append(HOTween.To(eIconSr, 0.2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
        seq.AppendInterval(10f);
        seq.Play();
        m_tweenComponents.Add(seq);
    }
}
