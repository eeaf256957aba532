/*
 * Animates an amusement park scene. A wheel spins forever, six cages are snapped to anchor points
 * every frame, and four runners loop along their own paths with staggered starts. Start first
 * rewrites each runner's path points into the space of a reference transform, because the runner
 * tweens drive localPosition. All tweens are collected so OnDestroy can kill them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Path;
using Holoville.HOTween.Plugins;

public class Ani_Controller_AmusementPark : MonoBehaviour
{
    public GameObject cage_1;
    public GameObject cage_2;
    public GameObject cage_3;
    public GameObject cage_4;
    public GameObject cage_5;
    public GameObject cage_6;

    public Transform pos_1;
    public Transform pos_2;
    public Transform pos_3;
    public Transform pos_4;
    public Transform pos_5;
    public Transform pos_6;

    public GameObject wheelGo;
    public Transform runnerTrans_0;
    public Transform runnerTrans_1;
    public Transform runnerTrans_2;
    public Transform runnerTrans_3;
    [SerializeField]
    private Transform m_refTransform;

    private List<ABSTweenComponent> m_tweenComponents = new List<ABSTweenComponent>();

    private void OnDestroy()
    {
        for (int i = 0; i < m_tweenComponents.Count; ++i) HOTween.Kill(m_tweenComponents[i]);
        m_tweenComponents.Clear();
    }

    /// <summary>
    /// The four path conversions come before TweenRunner, which builds its path plugins from the
    /// points as they stand at that moment.
    /// </summary>
    private void Start()
    {
        //调整路径！！
        AdjustPath(m_refTransform, runnerTrans_0.GetComponent<HOPath>());
        AdjustPath(m_refTransform, runnerTrans_1.GetComponent<HOPath>());
        AdjustPath(m_refTransform, runnerTrans_2.GetComponent<HOPath>());
        AdjustPath(m_refTransform, runnerTrans_3.GetComponent<HOPath>());

        TweenWheel();
        StartCoroutine(CageOnWheel());
        TweenRunner();
    }

    private void TweenWheel()
    {
        // One linear 0 to 360 degree turn of the z rotation every 10 s, repeated forever, gives a
        // constant 36 degrees per second.
        var wheelTweenParms = new TweenParms()
           .Prop("localEulerAngles", new Vector3(0, 0, 360)).Ease(EaseType.Linear)
            .Loops(-1);
        Tweener wheelBack = HOTween.To(wheelGo.transform, 10f, wheelTweenParms);
        m_tweenComponents.Add(wheelBack);
    }

    /// <summary>
    /// Only world positions are copied, never rotations, so the cages follow their anchors while
    /// keeping their own orientation. The loop has no exit of its own: it yields once per frame and
    /// ends only when Unity stops the coroutine, for example when the object is destroyed.
    /// </summary>
    private IEnumerator CageOnWheel()
    {
        while (true)
        {
            cage_1.transform.position = pos_1.position;
            cage_2.transform.position = pos_2.position;
            cage_3.transform.position = pos_3.position;
            cage_4.transform.position = pos_4.position;
            cage_5.transform.position = pos_5.position;
            cage_6.transform.position = pos_6.position;

            yield return null;
        }
    }

    private void TweenRunner()
    {
        Holoville.HOTween.Plugins.PlugVector3Path path_0 = runnerTrans_0.GetComponent<Holoville.HOTween.Path.HOPath>().MakePlugVector3Path().Is2D(false);
        Holoville.HOTween.Plugins.PlugVector3Path path_1 = runnerTrans_1.GetComponent<Holoville.HOTween.Path.HOPath>().MakePlugVector3Path().Is2D(false);
        Holoville.HOTween.Plugins.PlugVector3Path path_2 = runnerTrans_2.GetComponent<Holoville.HOTween.Path.HOPath>().MakePlugVector3Path().Is2D(false);
        Holoville.HOTween.Plugins.PlugVector3Path path_3 = runnerTrans_3.GetComponent<Holoville.HOTween.Path.HOPath>().MakePlugVector3Path().Is2D(false);

        Tweener run = HOTween.To(runnerTrans_0, 10f, new TweenParms()
            .Prop("localPosition", path_0.OrientToPath())
            .Loops(-1)
            .Ease(EaseType.EaseInOutQuad));
        m_tweenComponents.Add(run);

        // Each later runner starts 0.2 s after the one before it (0, 0.2, 0.4 and 0.6 s), and all
        // use the same 10 s path time, so the timing gaps between them hold.
        run = HOTween.To(runnerTrans_1, 10f, new TweenParms()
            .Prop("localPosition", path_1.OrientToPath())
            .Loops(-1)
            .Delay(0.2f)
            .Ease(EaseType.EaseInOutQuad));
        m_tweenComponents.Add(run);

        run = HOTween.To(runnerTrans_2, 10f, new TweenParms()
            .Prop("localPosition", path_2.OrientToPath())
            .Loops(-1)
            .Delay(0.4f)
            .Ease(EaseType.EaseInOutQuad));
        m_tweenComponents.Add(run);

        run = HOTween.To(runnerTrans_3, 10f, new TweenParms()
            .Prop("localPosition", path_3.OrientToPath())
            .Loops(-1)
            .Delay(0.6f)
            .Ease(EaseType.EaseInOutQuad));
        m_tweenComponents.Add(run);
    }

    /// <summary>
    /// Rewrites each path point in place. It treats the stored value as a world position and
    /// converts it into refTransform's local space. For example, with refTransform at world (2,0,0)
    /// and no rotation or scale, a point at (3,1,0) becomes (1,1,0). Calling this twice on one path
    /// would convert already converted points a second time.
    /// </summary>
    private void AdjustPath(Transform refTransform, HOPath path)
    {
        Vector3[] oldPositions = path.GetPoints();

        for (int i = 0; i < oldPositions.Length; i++)
        {
            //convert from world space to the refTransform
            Vector3 pt = refTransform.InverseTransformPoint(oldPositions[i]);

            //now set the new path w/ the right position & modifier values
            path.SetPoint(i, pt);
        }
    }
}
