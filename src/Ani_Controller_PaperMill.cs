/*
 * Pulses a water sprite's color toward a fixed grey and back forever, taking one t_loop-second leg
 * each way, and kills that tween when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 造纸厂的动画
/// </summary>
public class Ani_Controller_PaperMill : MonoBehaviour
{
    public SpriteRenderer waterSr;
	public float t_loop = 5f;
	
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
		ColorTween();
	}

    //颜色动画
    void ColorTween()
    {
        // Yoyo with infinite loops makes a full cycle of 2·t_loop, which is 10 s by default.
        Tweener tweener = HOTween.To(waterSr, t_loop, new TweenParms().Prop("color", new Color(0.3137255f, 0.3137255f, 0.3137255f, 1f)).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
        m_tweenComponents.Add(tweener);
    }
}
