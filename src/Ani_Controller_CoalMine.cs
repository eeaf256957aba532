/*
 * Loops a mine cage run. One cage follows a path while growing to full scale, and three other
 * cages each slide 0.4 units left near the end of that move. Every sequence lasts t_cageOutMove +
 * t_loopDelay per loop (40 s with the defaults), and all start together, so they stay in step. The
 * third slide cage also fades out after its slide.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_CoalMine : MonoBehaviour
{
    public Transform cageOut;
    public Transform cageSlide_1;
    public Transform cageSlide_2;
    public Transform cageSlide_3;

    public float t_loopDelay = 30f;
    public float t_cageOutMove = 10f;
    public float t_cageSlideMove = 0.5f;
    public float t_cageSlideDelay = 9f;

    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

    private void OnDestroy()
    {
        for (int i = 0; i < m_tweenComponents.Count; ++i) HOTween.Kill(m_tweenComponents[i]);
        m_tweenComponents.Clear();
    }

    private void Start()
    {
        CageOutTween();
    }

    private void CageOutTween()
    {
        Sequence cageSeq_1 = new Sequence(new SequenceParms().Loops(-1));
        Holoville.HOTween.Plugins.PlugVector3Path cage_1 = cageOut.GetComponent<Holoville.HOTween.Path.HOPath>().MakePlugVector3Path().Is2D(false);

        // Position and scale share one duration, so the (1,1,1) scale is reached exactly when the
        // path ends.
        cageSeq_1.Append(HOTween.To(cageOut.transform, t_cageOutMove, new TweenParms()
            .Prop("localPosition", cage_1).Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseInOutQuad)
            ));

        cageSeq_1.AppendInterval(t_loopDelay);
        cageSeq_1.Play();
        m_tweenComponents.Add(cageSeq_1);

        Sequence cageSeq_2 = new Sequence(new SequenceParms().Loops(-1));

        // The slide starts t_cageSlideDelay (9 s) into the path move.
        cageSeq_2.AppendInterval(t_cageSlideDelay);
        cageSeq_2.Append(HOTween.To(cageSlide_1, t_cageSlideMove, new TweenParms()
            .Prop("localPosition", new Vector3(-0.4f, 0f, 0f), true).Ease(EaseType.Linear)
            ));

        // Pads out the rest of the path move: 10 - 9 - 0.5 = 0.5 s with the defaults. This way the
        // slide sequence reaches its loop delay at the same moment as the path sequence.
        cageSeq_2.AppendInterval(t_cageOutMove - t_cageSlideDelay - t_cageSlideMove);
        cageSeq_2.AppendInterval(t_loopDelay);
        cageSeq_2.Play();
        m_tweenComponents.Add(cageSeq_2);

        Sequence cageSeq_3 = new Sequence(new SequenceParms().Loops(-1));

        cageSeq_3.AppendInterval(t_cageSlideDelay);
        cageSeq_3.Append(HOTween.To(cageSlide_2, t_cageSlideMove, new TweenParms()
            .Prop("localPosition", new Vector3(-0.4f, 0f, 0f), true).Ease(EaseType.Linear)
            ));
        cageSeq_3.AppendInterval(t_cageOutMove - t_cageSlideDelay - t_cageSlideMove);
        cageSeq_3.AppendInterval(t_loopDelay);
        cageSeq_3.Play();
        m_tweenComponents.Add(cageSeq_3);

        Sequence cageSeq_4 = new Sequence(new SequenceParms().Loops(-1));
        cageSeq_4.AppendInterval(t_cageSlideDelay);
        cageSeq_4.Append(HOTween.To(cageSlide_3, t_cageSlideMove, new TweenParms()
            .Prop("localPosition", new Vector3(-0.4f, 0f, 0f), true).Ease(EaseType.Linear)
            ));
        // The fade fills that same remainder, so this sequence keeps the 40 s length without a
        // padding interval.
        cageSeq_4.Append(HOTween.To(cageSlide_3.GetComponent<SpriteRenderer>(), t_cageOutMove - t_cageSlideDelay - t_cageSlideMove, new TweenParms()
            .Prop("color", new Color(1f, 1f, 1f, 0f))));
        cageSeq_4.AppendInterval(t_loopDelay);
        cageSeq_4.Play();
        m_tweenComponents.Add(cageSeq_4);
    }
}
