/*
 * Runs two smoke emitters side by side plus a blinking icon. Each emitter coroutine spawns
 * smokeNum copies of the same prefab under its own parent with its own scale, spaced
 * t_emitInterval apart. Every copy gets the shared motion settings. Both emitters start in the
 * same frame, so their puffs appear together. The icon sequence loops forever on its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_CoalPlant : MonoBehaviour
{
    public GameObject m_smokePrefab;
    public Vector3 m_smokeOneScale;
    public Vector3 m_smokeTwoScale;

    public Transform smokeParent_1;
    public Transform smokeParent_2;

    public SpriteRenderer eIconSr;

    public int smokeNum = 3;
    public float t_emitInterval = 5f;
    public float updis = 0.3f;
    public float halfHeight = 0.07f;
    public float halfWidth = 0.07f;
    public float t_enlarge = 3f;
    public float t_shrink = 3f;

    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

    private void OnDestroy()
    {
        for (int i = 0; i < m_tweenComponents.Count; ++i) HOTween.Kill(m_tweenComponents[i]);
        m_tweenComponents.Clear();
    }

    private void Start()
    {
        EIconFlash();
        StartCoroutine(GenerateSmoke_1());
        StartCoroutine(GenerateSmoke_2());
    }

    private IEnumerator GenerateSmoke_1()
    {
        int i = 0;
        // Counts emitted puffs: the loop stops after smokeNum, and a value of zero or less emits
        // none.
        while(i < smokeNum)
        {
            GameObject newSmoke = (GameObject)Instantiate(m_smokePrefab);
            newSmoke.transform.parent = smokeParent_1;
            newSmoke.transform.localPosition = Vector3.zero;
            newSmoke.transform.localScale = m_smokeOneScale;

            newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = updis;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;

            yield return new WaitForSeconds(t_emitInterval);
            i++;
        }
    }

    /// <summary>
    /// Works like GenerateSmoke_1 except that it uses smokeParent_2 and m_smokeTwoScale.
    /// </summary>
    private IEnumerator GenerateSmoke_2()
    {
        int i = 0;
        while (i < smokeNum)
        {
            GameObject newSmoke = (GameObject)Instantiate(m_smokePrefab);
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

    private void EIconFlash()
    {
        Sequence eSeq = new Sequence(new SequenceParms().Loops(-1));
        // Four yoyo loops of 0.2 s fade the icon out, in, out and in again, so it ends fully
        // visible after 0.8 s. With the 10 s pause, each cycle lasts 10.8 s.
        eSeq.Append(HOTween.To(eIconSr, 0.2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
        eSeq.AppendInterval(10f);
        eSeq.Play();

        m_tweenComponents.Add(eSeq);
    }
}
