/*
 * Chooses at Start between an active and an idle scene. In the active state both cows are set to
 * stand and a gas sprite pulses. In the none state the cows get no behaviour and nothing is
 * tweened. The state is read only once, so changing it later has no effect here.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_CoGenRichFarmland : MonoBehaviour
{
    public SpriteRenderer gasSr;

    public GameObject cow_1;
    public GameObject cow_2;

    public float t_interval = 3f;

    public AnimationStates currentAniState = AnimationStates.active;

    public enum AnimationStates
    {
        none,
        active,
    }

    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

    private void OnDestroy()
    {
        for (int i = 0; i < m_tweenComponents.Count; ++i) HOTween.Kill(m_tweenComponents[i]);
        m_tweenComponents.Clear();
    }

    private void Start()
    {
        switch (currentAniState)
        {
            case AnimationStates.active:
                cow_1.GetComponent<Ani_Controller_Cow>().cowBehavior = Ani_Controller_Cow.CowBehaviors.stand;
                cow_2.GetComponent<Ani_Controller_Cow>().cowBehavior = Ani_Controller_Cow.CowBehaviors.stand;
                ColorTween();
                break;
            case AnimationStates.none:
                cow_1.GetComponent<Ani_Controller_Cow>().cowBehavior = Ani_Controller_Cow.CowBehaviors.none;
                cow_2.GetComponent<Ani_Controller_Cow>().cowBehavior = Ani_Controller_Cow.CowBehaviors.none;
                break;
        }
    }

    private void ColorTween()
    {
        // The gas alpha eases to 0.5 over t_interval and back, repeating without end; with 3 s,
        // one pulse lasts 6 s.
        Tweener gas_flash = HOTween.To(gasSr, t_interval, new TweenParms()
            .Prop("color", new Color(1f, 1f, 1f, 0.5f)).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
        m_tweenComponents.Add(gas_flash);
    }
}
