// Replacement for HOTween 1.x (Holoville): the chained parameter objects for tweeners and sequences.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    /// <summary>What a tweener animates and how: properties, ease, delay, loops, callback.</summary>
    public class TweenParms
    {
        internal sealed class PropEntry
        {
            internal string m_name;
            internal object m_value;
            internal bool m_relative;
        }

        internal readonly List<PropEntry> m_props = new List<PropEntry>();
        internal EaseType m_easeType = EaseType.EaseOutQuad;
        internal float m_delay;
        internal int m_loops = 1;
        internal LoopType m_loopType = LoopType.Restart;
        internal TweenDelegate.TweenCallback m_onComplete;

        /// <summary>Tweens the named field or property to the value (a number, vector, quaternion,
        /// colour or PlugVector3Path).</summary>
        public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }

        /// <summary>As Prop; when relative, the value is added to the one the target has when the tween starts.</summary>
        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            m_props.Add(new PropEntry { m_name = p_propName, m_value = p_endVal, m_relative = p_isRelative });
            return this;
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            m_easeType = p_easeType;
            return this;
        }

        public TweenParms Delay(float p_delay)
        {
            m_delay = p_delay;
            return this;
        }

        /// <summary>How many times the tween plays; -1 is forever.</summary>
        public TweenParms Loops(int p_loops) { return Loops(p_loops, m_loopType); }

        public TweenParms Loops(int p_loops, LoopType p_loopType)
        {
            m_loops = p_loops;
            m_loopType = p_loopType;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            m_onComplete = p_function;
            return this;
        }
    }

    /// <summary>How a sequence loops and whether it is killed when it completes.</summary>
    public class SequenceParms
    {
        internal int m_loops = 1;
        internal LoopType m_loopType = LoopType.Restart;
        internal bool m_autoKill = true;

        public SequenceParms Loops(int p_loops) { return Loops(p_loops, m_loopType); }

        public SequenceParms Loops(int p_loops, LoopType p_loopType)
        {
            m_loops = p_loops;
            m_loopType = p_loopType;
            return this;
        }

        public SequenceParms AutoKill(bool p_active)
        {
            m_autoKill = p_active;
            return this;
        }
    }
}
