/*
 * Draws a polyline from NGUI sprites in this transform's local space. Each added point can get a
 * node sprite, and each point after the first also gets a segment sprite, stretched and rotated
 * from the previous point. The points, segments and nodes live in parallel lists owned by this
 * component, and ClearPoints destroys and empties all three together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class NGUILineRenderer : MonoBehaviour
{
	[SerializeField]
	GameObject m_segmentPrefab;
	[SerializeField]
	GameObject m_nodePrefab;
	[SerializeField]
	UILabel m_lineIndicator;
	[SerializeField]
	int m_segmentDepth;
	[SerializeField]
	int m_nodeDepth;
	[SerializeField]
	bool m_showNode = true;
	[SerializeField]
	Vector3 m_segmentScaleFactor = Vector3.one;
	[SerializeField]
	Vector3 m_nodeScaleFactor = Vector3.one;
	[SerializeField]
	Vector3 m_indicatorOffset = new Vector3(32.0f, 32.0f, 0.0f);
	/// <summary>
	/// Holds one entry per point, while m_segments holds one fewer; m_nodes matches m_points only
	/// while m_showNode is true.
	/// </summary>
	List<Vector3> m_points = new List<Vector3>();
	List<GameObject> m_segments = new List<GameObject>();
	List<GameObject> m_nodes = new List<GameObject>();

	public void ClearPoints()
	{
		for (int i = 0; i < m_segments.Count; ++i)
		{
			UnityEngine.Object.Destroy(m_segments[i]);
		}
		for (int i = 0; i < m_nodes.Count; ++i)
		{
			UnityEngine.Object.Destroy(m_nodes[i]);
		}
		m_points.Clear();
		m_segments.Clear();
		m_nodes.Clear();
	}

	public void AddPoint(Vector3 position)
	{
		if (m_points.Count <= 0)
		{
			AddFirstPoint(position);
		}
		else
		{
			AddNextPoint(position);
		}
	}

	void AddFirstPoint(Vector3 position)
	{
		if (m_showNode)
		{
			m_nodes.Add(CreateNode(position));
		}
		m_points.Add(position);
	}

	void AddNextPoint(Vector3 position)
	{
		// The segment reads the last stored point, so it must be built before the new point is
		// appended.
		m_segments.Add(CreateSegment(m_points[m_points.Count - 1], position));
		if (m_showNode)
		{
			m_nodes.Add(CreateNode(position));
		}
		m_points.Add(position);
	}

	GameObject CreateNode(Vector3 position)
	{
		GameObject segment = UnityEngine.Object.Instantiate(m_nodePrefab) as GameObject;
		segment.transform.parent = transform;
		segment.transform.localPosition = position;
		segment.transform.localScale = m_nodeScaleFactor;
		segment.GetComponent<UISprite>().depth = m_nodeDepth;
		return segment;
	}

	GameObject CreateSegment(Vector3 from, Vector3 to)
	{
		GameObject segment = UnityEngine.Object.Instantiate(m_segmentPrefab) as GameObject;
		segment.transform.parent = transform;
		UISprite segmentSprite = segment.GetComponent<UISprite>();
		// From (0,0,0) to (30,40,0), the sprite sits at the midpoint (15,20,0) with a height of
		// 50; a fractional length is truncated.
		segment.transform.localPosition = 0.5f * (from + to);
		segment.transform.localScale = m_segmentScaleFactor;
		segmentSprite.height = (int)(to - from).magnitude;
		NGUITools.UpdateWidgetCollider(segment);

		Vector3 vector = (to - from);
		// Vector3.Angle gives an unsigned 0 to 180 degrees from up. A leftward segment keeps a
		// positive (counterclockwise) angle and a rightward one is negated, so (30,40) gives about
		// -36.87.
		float angle = Vector3.Angle(Vector3.up, vector);
		angle *= (vector.x < 0.0f) ? 1 : -1;
		segment.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);

		segmentSprite.depth = m_segmentDepth;
		return segment;
	}

	/// <summary>
	/// Needs at least one node: m_showNode must be true and a point added, or the last-node index
	/// is -1. The label sits at the last node plus m_indicatorOffset.
	/// </summary>
	public void UpdateLineIndicator(string info)
	{
		Vector3 offset = m_indicatorOffset;
		Vector3 position = m_nodes[m_nodes.Count - 1].transform.localPosition;
		m_lineIndicator.transform.localPosition = position + offset;
		m_lineIndicator.text = info;
	}
}
