/*
 * When active, spawns bulbNum bubble objects around bulbParent and starts a repeating icon flash.
 * When currentAniState is none, it disables the bubble parent and the icon renderer instead.
 * GenerateBulbs copies the timing and distance settings into the template's Ani_Cotroller_Bulb and
 * into each new copy. The flash sequence is the only tween stored, so it is the only one OnDestroy
 * kills.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_GeothermalPlant : MonoBehaviour {
	
	public GameObject bulbPro;//粒子模板
    public Transform bulbParent;//粒子父对象
	public SpriteRenderer eIconSr;
    public int bulbNum = 5;//粒子数目

    public float t_delay = 5.0f;
    public float t_up = 3.0f;
    public float t_enlarge = 1.0f;
    public float dis_up = 0.5f;
    public float dis_scale = 2;
    public float halfHeihgt = 0.1f;
    public float halfWidth = 0.6f;
    public AnimationStates currentAniState = AnimationStates.active;
	
	private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();
	
	
	void OnDestroy()
	{
		for (int i = 0; i < m_tweenComponents.Count; ++i)
		{
			HOTween.Kill(m_tweenComponents[i]);
		}
		
		m_tweenComponents.Clear();
	}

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
				EIconFlash();
                break;
            case AnimationStates.none:
                // In this mode neither the bubbles nor the flash are created; the parent object
                // and the icon are simply hidden.
                bulbParent.gameObject.SetActive(false);
				eIconSr.enabled = false;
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
            newObj.transform.parent =bulbParent;
            float randomX = UnityEngine.Random.Range(-halfWidth, halfWidth);
            float randomY = UnityEngine.Random.Range(-halfHeihgt, halfHeihgt);
            // Sets the world position to the parent's world position plus the random offset, so
            // the ±halfWidth by ±halfHeihgt box is not scaled or rotated by bulbParent's
            // transform.
            newObj.transform.position = bulbParent.position+new Vector3(randomX, randomY, 0);
            newObj.GetComponent<Ani_Cotroller_Bulb>().T_delay = t_delay;
            newObj.GetComponent<Ani_Cotroller_Bulb>().T_up = t_up;
            newObj.GetComponent<Ani_Cotroller_Bulb>().T_enlarge = t_enlarge;
            newObj.GetComponent<Ani_Cotroller_Bulb>().Dis_up = dis_up;
            newObj.GetComponent<Ani_Cotroller_Bulb>().Dis_scale = dis_scale;           
        }
    }
	
	// 闪烁
	void EIconFlash()
	{
		Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
		// Fades the icon's alpha to 0 and back twice in 0.8 seconds (four 0.2-second yoyo loops),
		// then pauses 10 seconds before restarting.
		seq.Append(HOTween.To(eIconSr, .2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.00f)).Ease(EaseType.EaseOutQuad).Loops(4,LoopType.Yoyo)));
		seq.AppendInterval(10f);
		seq.Play();
		m_tweenComponents.Add(seq);
	}
}
