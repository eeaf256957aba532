/*
 * Animates clouds drifting toward negative x across a mountain scene: one cloud already in the
 * scene, plus a batch of copies spawned from a prefab. Each cloud gets a looping move sequence and
 * a looping fade-in, hold, fade-out sequence of the same length. Start builds these only when
 * currentAniState is active, and every sequence is stored so OnDestroy can kill it.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 山川的动画
/// </summary>
public class Ani_Controller_Mountain : MonoBehaviour
{
	public GameObject cloudPro;
	public Transform cloudParent;
	public Transform cloudTrPro;
	public SpriteRenderer cloudSrPro;
	public float moveDis = 3f;
	public float t_total = 120f;
	public float t_interval = 10f;
	public float t_in = 2f;
	public float t_out = 2f;
	public int cNum = 3; 
    public enum AnimationStates
    {
        none,
        active,
    }
    /// <summary>
    /// Read only in Start, so changing it later has no effect; none spawns no copies and animates
    /// nothing.
    /// </summary>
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
                SingleTween();
                GroupTween();
                break;
            case AnimationStates.none:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 单个云的动画
    /// </summary>
    void SingleTween()
    {
        Sequence seq = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        // Both sequences open with the same 2 s wait and last 2 + t_total seconds, so the fade
        // stays aligned with the movement on every loop.
        seq.AppendInterval(2f);
        seq.Append(HOTween.To(cloudTrPro, t_total, new TweenParms().Prop("localPosition", new Vector3(-moveDis, 0f, 0f), true).Ease(EaseType.Linear)));
        
        Sequence seqColor = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
        seqColor.AppendInterval(2f);
        seqColor.Append(HOTween.To(cloudSrPro, t_in, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 1f))));
        // The hold fills the rest of t_total, which is 120 − 2 − 2 = 116 s fully visible with the
        // defaults; it needs t_total ≥ t_in + t_out.
        seqColor.AppendInterval(t_total - t_in - t_out);
        seqColor.Append(HOTween.To(cloudSrPro, t_out, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));

        seq.Play();
        m_tweenComponents.Add(seq);
        seqColor.Play();
        m_tweenComponents.Add(seqColor);
    }

    /// <summary>
    /// 生产一组云的动画
    /// </summary>
    void GroupTween()
    {
        List<GameObject> cloudNpcGroup = new List<GameObject>();

        List<Sequence> seqGroup = new List<Sequence>();
        List<Sequence> seqColorGroup = new List<Sequence>();
        // All instances and sequences are created first so the second loop can index the three
        // lists by i; a cNum of 0 spawns nothing.
        for (int i = 0; i < cNum; i++)
        {
            cloudNpcGroup.Add(Instantiate(cloudPro) as GameObject);

            Sequence seqNpc = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
            seqGroup.Add(seqNpc);

            Sequence seqNpcColor = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
            seqColorGroup.Add(seqNpcColor);
        }

        for (int i = 0; i < cloudNpcGroup.Count; i++)
        {
            float randomScale = Random.Range(0.3f, 0.5f);
            float randomHeight = Random.Range(-0.3f, 0.3f);
            cloudNpcGroup[i].transform.parent = cloudParent;
            cloudNpcGroup[i].transform.localScale = new Vector3(randomScale, randomScale, 1f);
            // Set after parenting, so each copy starts at local x between 0.5 and 0.6 of moveDis
            // under cloudParent, which is 1.5 to 1.8 with the default 3.
            cloudNpcGroup[i].transform.localPosition = new Vector3(Random.Range(moveDis * 0.5f, moveDis * 0.6f), randomHeight, 0f);

            // Clouds are staggered by t_interval with up to 2 s of jitter, never below zero. The
            // delay is inside the looping sequence, so it repeats on every cycle.
            float t_delayStart = Mathf.Max(0f, (float)i * t_interval + Random.Range(-2f, 2f));
            // The duration is randomised while the distance stays moveDis, so speed varies: the
            // crossing takes 72 to 120 s with the default.
            float t_total_2 = t_total * (float)(Random.Range(0.6f, 1f));

            seqGroup[i].AppendInterval(t_delayStart);
            seqGroup[i].Append(HOTween.To(cloudNpcGroup[i].transform, t_total_2, new TweenParms().Prop("localPosition", new Vector3(-moveDis, 0f, 0f), true).Ease(EaseType.Linear)));

            seqColorGroup[i].AppendInterval(t_delayStart);
            // The prefab must carry a SpriteRenderer; the fade uses t_total_2 so it matches this
            // cloud's own move duration.
            seqColorGroup[i].Append(HOTween.To(cloudNpcGroup[i].GetComponent<SpriteRenderer>(), t_in, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 1f))));
            seqColorGroup[i].AppendInterval(t_total_2 - t_in - t_out);
            seqColorGroup[i].Append(HOTween.To(cloudNpcGroup[i].GetComponent<SpriteRenderer>(), t_out, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));

            seqGroup[i].Play();
            m_tweenComponents.Add(seqGroup[i]);
            seqColorGroup[i].Play();
            m_tweenComponents.Add(seqColorGroup[i]);
        }

    }
}
