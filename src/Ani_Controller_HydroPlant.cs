/*
 * Flashes a hydro plant's energy icon on a repeating cycle when active, or hides the icon when
 * currentAniState is none. The flash sequence is stored so OnDestroy can kill it.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Ani_Controller_HydroPlant : MonoBehaviour {

	
    public SpriteRenderer eIconSr;
	public AnimationStates currentAniState = AnimationStates.active;
	public enum AnimationStates
	{
		none,
		active,
	}
	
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
        switch (currentAniState)
        {
			case AnimationStates.active:
				EIconFlash();			
				break;
			case AnimationStates.none:		
				eIconSr.enabled = false;
				break;
        }
	}

    // 闪烁
    void EIconFlash()
    {
        Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        // Four 0.2-second yoyo loops fade alpha to 0 and back twice in 0.8 seconds, followed by a
        // 10-second pause before the sequence restarts.
        seq.Append(HOTween.To(eIconSr, .2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.00f)).Ease(EaseType.EaseOutQuad).Loops(4, LoopType.Yoyo)));
        seq.AppendInterval(10f);
        seq.Play();
        m_tweenComponents.Add(seq);
    }


}
