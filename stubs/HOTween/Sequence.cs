// Replacement for HOTween 1.x (Holoville): a sequence plays tweens and intervals one after another
// on its own clock; the tweens in it are moved by it, not by the driver.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        sealed class Item
        {
            internal double m_start;
            internal ABSTweenComponent m_tween;
        }

        readonly List<Item> m_items = new List<Item>();
        /// <summary>Where the items were last put, in time within a loop; -1 is before the start.</summary>
        double m_cursor = -1.0;
        int m_loop;

        public Sequence() : this(null) { }

        /// <summary>A sequence starts paused: Play starts it.</summary>
        public Sequence(SequenceParms p_parms)
        {
            m_isPaused = true;
            if (p_parms != null)
            {
                loops = p_parms.m_loops;
                m_loopType = p_parms.m_loopType;
                m_autoKill = p_parms.m_autoKill;
            }
            HOTween.AddComponent(this);
        }

        /// <summary>Adds a tween at the end (its loops included); returns the new duration.</summary>
        public float Append(ABSTweenComponent p_twMember)
        {
            if (p_twMember == null || p_twMember.m_destroyed || p_twMember == this)
            {
                return m_duration;
            }
            HOTween.RemoveComponent(p_twMember);
            m_items.Add(new Item { m_start = m_duration, m_tween = p_twMember });
            m_duration += p_twMember.fullDuration;
            return m_duration;
        }

        /// <summary>Adds an empty wait at the end; returns the new duration.</summary>
        public float AppendInterval(float p_duration)
        {
            m_duration += ValidDuration(p_duration);
            return m_duration;
        }

        internal override void Goto(double p_position)
        {
            if (p_position < 0.0)
            {
                Sweep(-1.0);
                m_loop = 0;
                m_isComplete = false;
                return;
            }
            double full = fullDuration;
            if (p_position > full)
            {
                p_position = full;
            }
            int loop;
            double time;
            SplitPosition(p_position, out loop, out time);
            if (loop < m_loop)
            {
                Sweep(-1.0);
                m_loop = 0;
            }
            while (m_loop < loop)
            {
                // Finish this loop; Restart and Incremental then rewind every item, Yoyo turns round.
                Sweep(IsReversedLoop(m_loop) ? 0.0 : m_duration);
                m_loop++;
                if (m_loopType != LoopType.Yoyo)
                {
                    Sweep(-1.0);
                }
            }
            Sweep(IsReversedLoop(loop) ? m_duration - time : time);
            SetComplete(!double.IsPositiveInfinity(full) && p_position >= full);
        }

        /// <summary>Moves the items from the cursor to the given time: those whose span is crossed are
        /// put at their own time, in time order going forward and in reverse order going back, so
        /// that tweens on one property leave the value of the latest one.</summary>
        void Sweep(double p_target)
        {
            double from = m_cursor;
            m_cursor = p_target;
            if (p_target >= from)
            {
                for (int i = 0; i < m_items.Count; i++)
                {
                    Touch(m_items[i], from, p_target, p_target);
                }
            }
            else
            {
                for (int i = m_items.Count - 1; i >= 0; i--)
                {
                    Touch(m_items[i], p_target, from, p_target);
                }
            }
        }

        static void Touch(Item item, double low, double high, double target)
        {
            ABSTweenComponent tween = item.m_tween;
            if (tween.m_destroyed)
            {
                return;
            }
            double start = item.m_start;
            double end = start + tween.fullDuration;
            if (start > high || end < low)
            {
                return;
            }
            tween.Goto(target - start);
        }

        internal override bool TargetsGone()
        {
            bool any = false;
            bool alive = false;
            foreach (Item item in m_items)
            {
                ABSTweenComponent tween = item.m_tween;
                any = true;
                if (!tween.m_destroyed && tween.TargetsGone())
                {
                    tween.MarkKilled();
                }
                alive |= !tween.m_destroyed;
            }
            return any && !alive;
        }

        internal override int KillTarget(object p_target)
        {
            int count = 0;
            foreach (Item item in m_items)
            {
                count += item.m_tween.KillTarget(p_target);
            }
            return count;
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (Item item in m_items)
            {
                item.m_tween.MarkKilled();
            }
        }
    }
}
