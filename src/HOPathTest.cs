/*
 * Shifts every point of a HOTween path by one offset so that the first point lands on the
 * reference transform and the shape stays the same.
 */
using UnityEngine;
using Holoville.HOTween.Path;

internal class HOPathTest : MonoBehaviour 
{
	[SerializeField]
	private Transform m_relativeTransform;
	[SerializeField]
	private HOPath m_adjustPath;

	void Awake()
	{
		var startPos = m_relativeTransform.position;
		var points = m_adjustPath.GetPoints ();
		// The offset is taken once from the original first point; for example, a first point at
		// (1,0,0) and a transform at (4,2,0) move every point by (3,2,0).
		var diff = startPos - points [0];
		for (int i = 0; i < points.Length; ++i) {
			points [i] += diff;
			m_adjustPath.SetPoint (i, points[i]);
		}
	}
}
