// Replacement for HOTween 1.x (Holoville): the path plugin. The target's Vector3 follows the path's
// points (straight lines or a Catmull-Rom curve) at an even speed, optionally facing along it.
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
    /// <summary>A value that knows how to tween itself instead of a plain end value.</summary>
    public abstract class ABSTweenPlugin
    {
    }
}

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Path : ABSTweenPlugin
    {
        const int SamplesPerSegment = 20;
        const float LookAhead = 0.001f;

        readonly Vector3[] m_points;
        readonly PathType m_pathType;
        readonly float[] m_distances;
        bool m_is2D;
        internal bool m_orient;

        public PlugVector3Path(Vector3[] p_path) : this(p_path, PathType.Curved) { }

        public PlugVector3Path(Vector3[] p_path, PathType p_type)
        {
            m_points = p_path == null ? new Vector3[0] : (Vector3[])p_path.Clone();
            m_pathType = p_type;
            if (m_points.Length == 0)
            {
                Debug.LogWarning("HOTween: a path needs at least one point");
            }
            int samples = Mathf.Max(1, (m_points.Length - 1) * SamplesPerSegment);
            m_distances = new float[samples + 1];
            Vector3 last = Curve(0f);
            for (int i = 1; i <= samples; i++)
            {
                Vector3 p = Curve((float)i / SamplesPerSegment);
                m_distances[i] = m_distances[i - 1] + Vector3.Distance(last, p);
                last = p;
            }
        }

        /// <summary>With true, orientation turns the target around z only (the path is in the xy plane).</summary>
        public PlugVector3Path Is2D(bool p_is2D)
        {
            m_is2D = p_is2D;
            return this;
        }

        /// <summary>The target (a Transform) turns to face along the path as it moves.</summary>
        public PlugVector3Path OrientToPath()
        {
            m_orient = true;
            return this;
        }

        internal bool IsUsable { get { return m_points.Length > 0; } }

        /// <summary>The point at a fraction (0..1) of the path's length.</summary>
        internal Vector3 GetPoint(float p_fraction)
        {
            if (m_points.Length < 2)
            {
                return m_points.Length == 0 ? Vector3.zero : m_points[0];
            }
            float total = m_distances[m_distances.Length - 1];
            float target = Mathf.Clamp01(p_fraction) * total;
            int low = 0;
            int high = m_distances.Length - 1;
            while (high - low > 1)
            {
                int mid = (low + high) / 2;
                if (m_distances[mid] <= target)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            float span = m_distances[high] - m_distances[low];
            float within = span > 0f ? (target - m_distances[low]) / span : 0f;
            return Curve((low + within) / SamplesPerSegment);
        }

        /// <summary>The path at u, where u counts segments (0 at the first point, n-1 at the last).</summary>
        Vector3 Curve(float u)
        {
            int n = m_points.Length;
            if (n < 2)
            {
                return n == 0 ? Vector3.zero : m_points[0];
            }
            int seg = Mathf.Clamp(Mathf.FloorToInt(u), 0, n - 2);
            float t = Mathf.Clamp01(u - seg);
            Vector3 p1 = m_points[seg];
            Vector3 p2 = m_points[seg + 1];
            if (m_pathType == PathType.Linear)
            {
                return Vector3.LerpUnclamped(p1, p2, t);
            }
            Vector3 p0 = m_points[Mathf.Max(seg - 1, 0)];
            Vector3 p3 = m_points[Mathf.Min(seg + 2, n - 1)];
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        /// <summary>Turns the transform to face along the path at the given fraction (the values are in
        /// its parent's space when local).</summary>
        internal void Orient(Transform p_transform, bool p_local, float p_fraction)
        {
            float a = Mathf.Clamp01(p_fraction);
            float b = a + LookAhead;
            if (b > 1f)
            {
                b = 1f;
                a = 1f - LookAhead;
            }
            Vector3 from = GetPoint(a);
            Vector3 to = GetPoint(b);
            Transform parent = p_transform.parent;
            if (p_local && parent != null)
            {
                from = parent.TransformPoint(from);
                to = parent.TransformPoint(to);
            }
            Vector3 dir = to - from;
            if (dir.sqrMagnitude < 1e-12f)
            {
                return;
            }
            if (m_is2D)
            {
                p_transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
            }
            else
            {
                p_transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
        }
    }
}
