/*
 * Runs a gas turbine plant's effects: two chimneys each emit a fixed number of smoke puffs, and an
 * energy icon flashes on a repeating cycle. Start begins the flash sequence and two coroutines.
 * Each coroutine instantiates smokeNum copies of m_smokePrefab, one every t_emitInterval seconds,
 * at its chimney's origin with that chimney's scale, and hands each copy the shared motion
 * settings. Only the flash sequence is stored for OnDestroy; the smoke objects are not tracked
 * here.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_GasTurbinePlant : MonoBehaviour {

    public GameObject m_smokePrefab;//粒子模板
    [SerializeField]
    private Vector3 m_smokeOneScale;
    [SerializeField]
    private Vector3 m_smokeTwoScale;
    public Transform smokeParent_1;
    public Transform smokeParent_2;
    public SpriteRenderer eIconSr;


    public int smokeNum = 3;
    public float t_emitInterval = 2.0f;//两个粒子发射的时间间隔
    public float updis = 0.7f;
    public float halfHeight = 0.07f;
    public float halfWidth = 0.07f;
    public float t_enlarge = 3f;
    public float t_shrink = 1f;
	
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
		EIconFlash ();
		StartCoroutine(GenerateSmoke_1());
		StartCoroutine(GenerateSmoke_2());
	}

	IEnumerator GenerateSmoke_1()
	{
		int i = 0;
        // The loop is finite: with smokeNum 3 and an interval of 2, puffs spawn at 0, 2 and 4
        // seconds, and the coroutine ends after one last 2-second wait.
        while (i<smokeNum)
		{
			GameObject newSmoke = Instantiate(m_smokePrefab) as GameObject;
            newSmoke.transform.parent = smokeParent_1;
            newSmoke.transform.localPosition = Vector3.zero;
			newSmoke.transform.localScale = m_smokeOneScale;
            // The prefab must carry Ani_Controller_Smoke, or GetComponent returns null and these
            // assignments throw.
            newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = updis;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;
			yield return new WaitForSeconds(t_emitInterval);
			i++;
		}
	}

	IEnumerator GenerateSmoke_2()
	{
		int i = 0;
        while (i<smokeNum)
		{
			GameObject newSmoke = Instantiate(m_smokePrefab) as GameObject;
            newSmoke.transform.parent = smokeParent_2;
            newSmoke.transform.localPosition = Vector3.zero;
			newSmoke.transform.localScale = m_smokeTwoScale;
			newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = updis;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
			newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
			newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;
			yield return new WaitForSeconds(t_emitInterval);
			i++;
		}
	}

	// 闪烁
	void EIconFlash()
	{
		Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		// Four 0.2-second yoyo loops fade alpha to 0 and back twice in 0.8 seconds, followed by a
		// 10-second pause before the cycle restarts.
		seq.Append(HOTween.To(eIconSr, .2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.00f)).Ease(EaseType.EaseOutQuad).Loops(4,LoopType.Yoyo)));
		seq.AppendInterval(10f);
		seq.Play();
		m_tweenComponents.Add(seq);
	}

}
