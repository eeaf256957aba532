// Replacement for HOTween 1.x (Holoville): a tweener moves named fields or properties of one target.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    /// <summary>
    /// Moves the target's named fields or properties along an ease, with one PropertyTween per
    /// entry that Create accepts. A From tween calls SetupFrom on each and applies fraction 0 at
    /// once, while a To tween calls SetupTo on the first Goto that is not negative. Goto caps the
    /// position at the full duration and splits it into loop and time. On reversed loops the ease
    /// is read at duration minus time, and Incremental loops pass the loop number as whole changes.
    /// </summary>
    public class Tweener : ABSTweenComponent
    {
        readonly object m_target;
        readonly List<PropertyTween> m_props = new List<PropertyTween>();
        EaseType m_easeType;
        float m_amplitude;
        float m_period;
        bool m_started;

        internal Tweener(object p_target, TweenType p_type, float p_duration, TweenParms p_parms)
        {
            m_target = p_target;
            Setup(p_type, p_duration, p_parms);
        }

        internal object Target { get { return m_target; } }

        void Setup(TweenType type, float duration, TweenParms parms)
        {
            if (parms == null)
            {
                parms = new TweenParms();
            }
            m_duration = ValidDuration(duration);
            m_easeType = parms.m_easeType;
            m_amplitude = 0f;
            m_period = 0f;
            m_delay = parms.m_delay > 0f ? parms.m_delay : 0f;
            loops = parms.m_loops;
            m_loopType = parms.m_loopType;
            m_onComplete = parms.m_onComplete;
            m_autoKill = true;
            m_isComplete = false;
            m_started = false;
            ResetClock();
            m_props.Clear();
            foreach (TweenParms.PropEntry entry in parms.m_props)
            {
                PropertyTween prop = PropertyTween.Create(m_target, entry.m_name, entry.m_value, entry.m_relative);
                if (prop != null)
                {
                    m_props.Add(prop);
                }
            }
            if (type == TweenType.From)
            {
                // A From tween puts the target at its start value at once.
                m_started = true;
                foreach (PropertyTween prop in m_props)
                {
                    prop.SetupFrom();
                }
                ApplyFraction(0f, 0);
            }
        }

        /// <summary>Starts this tweener over with a new type, duration and parameters, on the same
        /// target, and plays it.</summary>
        public void ResetAndChangeParms(TweenType p_tweenType, float p_newDuration, TweenParms p_newParms)
        {
            Setup(p_tweenType, p_newDuration, p_newParms);
            m_isPaused = false;
            if (m_destroyed)
            {
                m_destroyed = false;
                HOTween.AddComponent(this);
            }
        }

        internal override void Goto(double p_position)
        {
            if (p_position < 0.0)
            {
                if (m_started)
                {
                    ApplyFraction(0f, 0);
                }
                m_isComplete = false;
                return;
            }
            if (!m_started)
            {
                m_started = true;
                foreach (PropertyTween prop in m_props)
                {
                    prop.SetupTo();
                }
            }
            double full = fullDuration;
            if (p_position > full)
            {
                p_position = full;
            }
            int loop;
            double time;
            SplitPosition(p_position, out loop, out time);
            ApplyAt(loop, time);
            SetComplete(!double.IsPositiveInfinity(full) && p_position >= full);
        }

        void ApplyAt(int loop, double time)
        {
            bool reversed = IsReversedLoop(loop);
            float fraction;
            if (m_duration > 0f)
            {
                float t = (float)(reversed ? m_duration - time : time);
                fraction = Easing.Evaluate(m_easeType, t, m_duration, m_amplitude, m_period);
            }
            else
            {
                fraction = reversed ? 0f : 1f;
            }
            ApplyFraction(fraction, m_loopType == LoopType.Incremental ? loop : 0);
        }

        /// <summary>Sets every property at an eased fraction of its change, after p_increment whole changes.</summary>
        void ApplyFraction(float p_fraction, int p_increment)
        {
            foreach (PropertyTween prop in m_props)
            {
                prop.Apply(p_fraction, p_increment);
            }
        }

        internal override bool TargetsGone()
        {
            UnityEngine.Object o = m_target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal override int KillTarget(object p_target)
        {
            if (m_destroyed || !ReferenceEquals(m_target, p_target))
            {
                return 0;
            }
            MarkKilled();
            return 1;
        }

        /// <summary>For HOTween.Shake: the elastic ease's amplitude and period.</summary>
        internal void SetElastic(float p_amplitude, float p_period)
        {
            m_easeType = EaseType.EaseOutElastic;
            m_amplitude = p_amplitude;
            m_period = p_period;
        }
    }
}
