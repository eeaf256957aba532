/*
 * Fades a water sprite's alpha to 0.2 over t_loop seconds and back, forever. Yoyo plays every
 * other loop in reverse, so with t_loop at 3 a full fade-out and fade-in takes 6 s.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_CoGenPaperMill : MonoBehaviour
{
    public SpriteRenderer waterSr;

    public float t_loop = 3f;

    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

    private void OnDestroy()
    {
        for (int i = 0; i < m_tweenComponents.Count; ++i) HOTween.Kill(m_tweenComponents[i]);
        m_tweenComponents.Clear();
    }

    private void Start()
    {
        ColorTween();
    }

    private void ColorTween()
    {
        Tweener water_flash = HOTween.To(waterSr, t_loop, new TweenParms()
            .Prop("color", new Color(1f, 1f, 1f, 0.2f)).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
        m_tweenComponents.Add(water_flash);
    }  
}
