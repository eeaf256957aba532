/*
 * Plays two looping flights that are timed to each other. One plane flies its path down and then
 * turns invisible. A second plane then waits, becomes visible, pauses and flies its own path up.
 * Both sequences are built once in Start, and their handles are kept so OnDestroy can kill them
 * along with the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Ani_Controller_Airstrip : MonoBehaviour
{
    public GameObject plane_down;
    public GameObject plane_up;

    public SpriteRenderer down_sr;
    public SpriteRenderer up_sr;

    public float downTime = 10f;
    public float upTime = 10f;
    public float stopTime = 10f;
    public float loopDelayTime = 10f;

    /// <summary>
    /// Holds every sequence started here so OnDestroy can kill each one.
    /// </summary>
    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

    private void OnDestroy()
    {
        for (int i = 0; i < m_tweenComponents.Count; ++i) HOTween.Kill(m_tweenComponents[i]);
        m_tweenComponents.Clear();
    }

    private void Start()
    {
        RouteTween();
    }

    private void RouteTween()
    {
        // Both sequences loop without end, and each cycle lasts downTime + stopTime + upTime +
        // loopDelayTime (40 s with the defaults), so the two planes stay aligned on every loop.
        Sequence downSeq = new Sequence(new SequenceParms().Loops(-1));
        Sequence upSeq = new Sequence(new SequenceParms().Loops(-1));

        Holoville.HOTween.Plugins.PlugVector3Path downPath = plane_down.GetComponent<Holoville.HOTween.Path.HOPath>().MakePlugVector3Path().Is2D(false);
        Holoville.HOTween.Plugins.PlugVector3Path upPath = plane_up.GetComponent<Holoville.HOTween.Path.HOPath>().MakePlugVector3Path().Is2D(false);

        //下行飞机
        downSeq.Append(HOTween.To(plane_down.transform, downTime, new TweenParms()
            .Prop("localPosition", downPath.OrientToPath()).Ease(EaseType.EaseInOutQuad)
            ));

        // These zero-duration tweens act as instant sets once the path ends: the plane snaps to a
        // fixed tilt and its sprite becomes fully transparent.
        downSeq.Append(HOTween.To(plane_down.transform, 0f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, -7.00943f))
            ));

        downSeq.Append(HOTween.To(down_sr, 0f, new TweenParms()
            .Prop("color", new Color(1f, 1f, 1f, 0f))
            ));

        downSeq.AppendInterval(stopTime + upTime + loopDelayTime);
        downSeq.Play();
        m_tweenComponents.Add(downSeq);

        // Waiting downTime makes the up plane appear only when the down plane has finished its
        // path.
        upSeq.AppendInterval(downTime);

        //上行飞机
        upSeq.Append(HOTween.To(plane_up.transform, 0f, new TweenParms()
            .Prop("localEulerAngles", new Vector3(0, 0, -7.00943f))
            ));

        upSeq.Append(HOTween.To(up_sr, 0f, new TweenParms()
            .Prop("color", new Color(1f, 1f, 1f, 1f))
            ));

        upSeq.AppendInterval(stopTime);

        upSeq.Append(HOTween.To(plane_up.transform, upTime, new TweenParms()
            .Prop("localPosition", upPath.OrientToPath()).Ease(EaseType.EaseInOutQuad)
            ));

        upSeq.AppendInterval(loopDelayTime);
        upSeq.Play();
        m_tweenComponents.Add(upSeq);
    }
}
