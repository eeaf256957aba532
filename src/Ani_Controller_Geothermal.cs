/*
 * Spawns a cluster of bubble objects for a geothermal site, or hides the bubble parent when
 * currentAniState is none. GenerateBulbs writes the timing and distance settings onto the
 * template's Ani_Cotroller_Bulb. It then instantiates bulbNum copies under bulbParent, each at a
 * random local offset within a box set by the half sizes, and sets the same values again on each
 * copy. No tweens are created here, so there is nothing to kill on destroy.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_Geothermal : MonoBehaviour {


    public GameObject bulbPro;//粒子模板
    public Transform bulbParent;//粒子父对象
    public int bulbNum = 5;//粒子数目
    public float t_delay = 5.0f;
    public float t_up = 3.0f;
    public float t_enlarge = 1.0f;
    public float dis_up = 0.5f;
    public float dis_scale = 2;
    public float halfHeihgt = 0.1f;
    public float halfWidth = 0.6f;
    public AnimationStates currentAniState = AnimationStates.active;
    public enum AnimationStates
    {
        none,
        active,
    }
    // Use this for initialization
    void Start () {
        switch (currentAniState)
        {
            case AnimationStates.active:
                GenerateBulbs();
                break;
            case AnimationStates.none:
                bulbParent.gameObject.SetActive(false);
                break;
        }
	}

    void GenerateBulbs()
    {
        bulbPro.GetComponent<Ani_Cotroller_Bulb>().T_delay = t_delay;
        bulbPro.GetComponent<Ani_Cotroller_Bulb>().T_up = t_up;
        bulbPro.GetComponent<Ani_Cotroller_Bulb>().T_enlarge = t_enlarge;
        bulbPro.GetComponent<Ani_Cotroller_Bulb>().Dis_up = dis_up;
        bulbPro.GetComponent<Ani_Cotroller_Bulb>().Dis_scale = dis_scale;
        List<GameObject> bulbList = new List<GameObject>();
        //生成n个相同属性的气泡粒子
        for (int i = 0; i < bulbNum; i++)
        {
            GameObject newObj = (GameObject)Instantiate(bulbPro);
            newObj.transform.parent = bulbParent;
            // Offsets are uniform in [-halfWidth, halfWidth] by [-halfHeihgt, halfHeihgt]; the
            // defaults place each bubble within ±0.6 in x and ±0.1 in y of the parent's local
            // origin.
            float randomX = UnityEngine.Random.Range(-halfWidth, halfWidth);
            float randomY = UnityEngine.Random.Range(-halfHeihgt, halfHeihgt);
            newObj.transform.localPosition = new Vector3(randomX, randomY, 0);
            newObj.GetComponent<Ani_Cotroller_Bulb>().T_delay = t_delay;
            newObj.GetComponent<Ani_Cotroller_Bulb>().T_up = t_up;
            newObj.GetComponent<Ani_Cotroller_Bulb>().T_enlarge = t_enlarge;
            newObj.GetComponent<Ani_Cotroller_Bulb>().Dis_up = dis_up;
            newObj.GetComponent<Ani_Cotroller_Bulb>().Dis_scale = dis_scale;
        }
    }
}
