// Replacement for HOTween 1.x (Holoville): the entry point. It creates tweeners, keeps every
// top-level tweener and sequence, and advances them each frame from a component it makes itself on
// its own GameObject, kept across scene loads.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<ABSTweenComponent> s_tweens = new List<ABSTweenComponent>();
        static HOTweenDriver s_driver;
        static bool s_renameInstance = true;
        static int s_shownCount = -1;

        static HOTween()
        {
            Engine.Resetting += OnEngineResetting;
        }

        /// <summary>Makes the driver. The instance is always kept across scene loads; when renamed, its
        /// GameObject shows the number of running tweens. Overwriting is not managed.</summary>
        public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
        {
            s_renameInstance = p_renameInstanceToCountTweens;
            EnsureDriver();
        }

        /// <summary>Tweens the target's named fields or properties from their values to the given ones.</summary>
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            return Add(new Tweener(p_target, TweenType.To, p_duration, p_parms));
        }

        /// <summary>Tweens from the given values to the current ones; the target takes the given values at once.</summary>
        public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
        {
            return Add(new Tweener(p_target, TweenType.From, p_duration, p_parms));
        }

        /// <summary>A From tween with an elastic ease of the given amplitude and period (seconds): the
        /// target jumps to the given values and shakes back to its current ones.</summary>
        public static Tweener Shake(object p_target, float p_duration, TweenParms p_parms, float p_shakeAmplitude, float p_shakePeriod)
        {
            Tweener tweener = new Tweener(p_target, TweenType.From, p_duration, p_parms);
            tweener.SetElastic(p_shakeAmplitude, p_shakePeriod);
            return Add(tweener);
        }

        /// <summary>Kills every tweener and sequence; returns how many.</summary>
        public static int Kill()
        {
            ABSTweenComponent[] all = s_tweens.ToArray();
            s_tweens.Clear();
            foreach (ABSTweenComponent tween in all)
            {
                tween.MarkKilled();
            }
            return all.Length;
        }

        /// <summary>Kills the given tweener or sequence, or else every tweener of the given target
        /// (those inside sequences too); returns how many.</summary>
        public static int Kill(object p_target)
        {
            ABSTweenComponent component = p_target as ABSTweenComponent;
            if (component != null)
            {
                if (component.m_destroyed)
                {
                    return 0;
                }
                KillComponent(component);
                return 1;
            }
            int count = 0;
            foreach (ABSTweenComponent tween in s_tweens.ToArray())
            {
                count += tween.KillTarget(p_target);
                if (tween.m_destroyed)
                {
                    s_tweens.Remove(tween);
                }
            }
            return count;
        }

        static Tweener Add(Tweener p_tweener)
        {
            AddComponent(p_tweener);
            return p_tweener;
        }

        internal static void AddComponent(ABSTweenComponent p_tween)
        {
            EnsureDriver();
            if (!s_tweens.Contains(p_tween))
            {
                s_tweens.Add(p_tween);
            }
        }

        /// <summary>Takes a tween out of the driver's hands (a sequence now moves it).</summary>
        internal static void RemoveComponent(ABSTweenComponent p_tween) { s_tweens.Remove(p_tween); }

        internal static void KillComponent(ABSTweenComponent p_tween)
        {
            p_tween.MarkKilled();
            s_tweens.Remove(p_tween);
        }

        static void EnsureDriver()
        {
            if (s_driver != null)
            {
                return;
            }
            GameObject go = new GameObject("HOTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_driver = go.AddComponent<HOTweenDriver>();
            s_shownCount = -1;
        }

        /// <summary>One frame: every running top-level tween advances by the frame time.</summary>
        internal static void Update(float p_deltaTime)
        {
            foreach (ABSTweenComponent tween in s_tweens.ToArray())
            {
                try
                {
                    tween.Update(p_deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            s_tweens.RemoveAll(t => t.m_destroyed);
            if (s_renameInstance && s_driver != null && s_shownCount != s_tweens.Count)
            {
                s_shownCount = s_tweens.Count;
                s_driver.gameObject.name = "HOTween : " + s_shownCount;
            }
        }

        static void OnEngineResetting()
        {
            foreach (ABSTweenComponent tween in s_tweens)
            {
                tween.MarkKilled();
            }
            s_tweens.Clear();
            s_driver = null;
            s_renameInstance = true;
            s_shownCount = -1;
        }
    }

    /// <summary>The component that drives the tweens, on the GameObject HOTween makes.</summary>
    internal sealed class HOTweenDriver : MonoBehaviour
    {
        void Update() { HOTween.Update(Time.deltaTime); }
    }
}
