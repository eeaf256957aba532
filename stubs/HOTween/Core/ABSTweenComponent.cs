// Replacement for HOTween 1.x (Holoville): what tweeners and sequences share, their clock (delay,
// loops, completion) and their play state.
using System;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    /// <summary>A tweener or a sequence. At the top level the driver advances it each frame; inside a
    /// sequence the sequence moves it to a position instead.</summary>
    public abstract class ABSTweenComponent
    {
        /// <summary>Float time sums land a hair short of the end; this much counts as there.</summary>
        const double Tolerance = 1e-4;

        internal float m_duration;
        internal int m_loops = 1;
        internal LoopType m_loopType = LoopType.Restart;
        internal float m_delay;
        internal bool m_autoKill = true;
        internal bool m_isPaused;
        internal bool m_isComplete;
        internal bool m_destroyed;
        internal TweenDelegate.TweenCallback m_onComplete;
        double m_elapsed;
        float m_delayElapsed;

        public bool isComplete { get { return m_isComplete; } }

        /// <summary>True once the tween has been killed.</summary>
        public bool destroyed { get { return m_destroyed; } }

        public bool autoKillOnComplete { get { return m_autoKill; } set { m_autoKill = value; } }

        /// <summary>How many times it plays; -1 is forever.</summary>
        public int loops { get { return m_loops; } set { m_loops = value == 0 ? 1 : value; } }

        /// <summary>The length of all loops, delay excluded; infinite when looping forever.</summary>
        public float fullDuration
        {
            get
            {
                if (!(m_duration > 0f))
                {
                    return 0f;
                }
                return m_loops < 0 ? float.PositiveInfinity : m_duration * m_loops;
            }
        }

        public void Play()
        {
            if (!m_destroyed)
            {
                m_isPaused = false;
            }
        }

        public void Pause() { m_isPaused = true; }

        /// <summary>Back to the start (delay and loops included), start values restored, paused.</summary>
        public void Rewind()
        {
            if (m_destroyed)
            {
                return;
            }
            ResetClock();
            m_isPaused = true;
            Goto(-1.0);
            m_isComplete = false;
        }

        internal void ResetClock()
        {
            m_elapsed = 0.0;
            m_delayElapsed = 0f;
        }

        /// <summary>Moves to a position in [0, fullDuration] and applies its values; a negative position
        /// means before the start (start values, not complete).</summary>
        internal abstract void Goto(double p_position);

        /// <summary>True when the tween's targets are destroyed Unity objects and it should die.</summary>
        internal abstract bool TargetsGone();

        /// <summary>Kills the tweens on the given target; returns how many.</summary>
        internal abstract int KillTarget(object p_target);

        internal virtual void MarkKilled() { m_destroyed = true; }

        /// <summary>One frame at the top level: the delay runs first, then the tween.</summary>
        internal void Update(float p_deltaTime)
        {
            if (m_destroyed || m_isPaused || m_isComplete)
            {
                return;
            }
            if (TargetsGone())
            {
                HOTween.KillComponent(this);
                return;
            }
            if (m_delayElapsed < m_delay)
            {
                m_delayElapsed += p_deltaTime;
                if (m_delayElapsed < m_delay - Tolerance)
                {
                    return;
                }
                p_deltaTime = Math.Max(0f, m_delayElapsed - m_delay);
                m_delayElapsed = m_delay;
            }
            double full = fullDuration;
            m_elapsed += p_deltaTime;
            if (m_elapsed >= full - Tolerance)
            {
                m_elapsed = full;
            }
            Goto(m_elapsed);
            if (m_isComplete && m_autoKill && !m_destroyed)
            {
                HOTween.KillComponent(this);
            }
        }

        /// <summary>Sets the completion state; OnComplete runs when it becomes complete.</summary>
        internal void SetComplete(bool p_complete)
        {
            bool was = m_isComplete;
            m_isComplete = p_complete;
            if (p_complete && !was && m_onComplete != null)
            {
                try
                {
                    m_onComplete();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Splits a position into the loop it falls in and the time within that loop.</summary>
        internal void SplitPosition(double p_position, out int p_loop, out double p_time)
        {
            p_loop = 0;
            p_time = p_position;
            double d = m_duration;
            if (d > 0.0 && !double.IsPositiveInfinity(d))
            {
                p_loop = (int)Math.Floor(p_position / d);
                p_time = p_position - p_loop * d;
                if (m_loops > 0 && p_loop >= m_loops)
                {
                    p_loop = m_loops - 1;
                    p_time = d;
                }
                else if (d - p_time < Tolerance)
                {
                    // A hair short of the loop's end counts as its end.
                    p_time = d;
                }
            }
            else if (!(d > 0.0))
            {
                p_loop = m_loops > 0 ? m_loops - 1 : 0;
                p_time = 0.0;
            }
        }

        internal bool IsReversedLoop(int p_loop) { return m_loopType == LoopType.Yoyo && p_loop % 2 == 1; }

        /// <summary>A usable duration: NaN and negative become 0.</summary>
        internal static float ValidDuration(float p_duration) { return p_duration > 0f ? p_duration : 0f; }
    }
}
