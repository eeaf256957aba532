/*
 * Emits a fixed number of smoke objects from one parent point, one every t_emitInterval seconds,
 * and gives each one its motion settings. With the defaults, three puffs appear at 0, 5 and 10 s.
 * The coroutine then ends after one more wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_CoGenFarmland : MonoBehaviour
{
    public GameObject m_smokePrefab;
    [SerializeField]
    private Vector3 m_smokeScale;

    public Transform smokeParent;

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
        StartCoroutine(GenerateSmoke());
    }

    private IEnumerator GenerateSmoke()
    {
        int i = 0;
        // A smokeNum of zero or less creates no smoke.
        while (i < smokeNum)
        {
            GameObject newSmoke = (GameObject)Instantiate(m_smokePrefab);
            newSmoke.transform.parent = smokeParent;
            newSmoke.transform.localPosition = Vector3.zero;
            newSmoke.transform.localScale = m_smokeScale;

            // The settings are written right after Instantiate, in the same frame and before the
            // coroutine yields, so each puff has them from its first frame.
            newSmoke.GetComponent<Ani_Controller_Smoke>().Updis = updis;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfHeight = halfHeight;
            newSmoke.GetComponent<Ani_Controller_Smoke>().HalfWidth = halfWidth;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_enlarge = t_enlarge;
            newSmoke.GetComponent<Ani_Controller_Smoke>().T_shrink = t_shrink;

            yield return new WaitForSeconds(t_emitInterval);
            i++;
        }
    }
}
