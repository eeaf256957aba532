// Replacement for HOTween 1.x (Holoville): the path component. It holds the points of a path (set in
// the inspector, or by the host) and makes the path plugin that a tween follows.
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Path
{
    public class HOPath : MonoBehaviour
    {
        [SerializeField]
        Vector3[] m_points = new Vector3[0];
        [SerializeField]
        PathType m_pathType = PathType.Curved;

        /// <summary>A copy of the points.</summary>
        public Vector3[] GetPoints() { return (Vector3[])m_points.Clone(); }

        public void SetPoint(int p_index, Vector3 p_point) { m_points[p_index] = p_point; }

        /// <summary>A path plugin through the current points, for a Vector3 property.</summary>
        public PlugVector3Path MakePlugVector3Path() { return new PlugVector3Path(m_points, m_pathType); }
    }
}
