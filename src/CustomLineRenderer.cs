using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A line through a list of vertices, set up as a LineRenderer is: the vertex count, a width that
/// runs from the first vertex to the last, and the position of each vertex.
/// </summary>
internal class CustomLineRenderer : MonoBehaviour
{
	private List<CustomLineVertex> m_vertices = new List<CustomLineVertex>();
	private float m_startWidth = 1f;
	private float m_endWidth = 1f;

	/// <summary>
	/// Keeps the first count vertices; new ones start at the origin.
	/// </summary>
	public void SetVertexCount(int count)
	{
		while (m_vertices.Count < count)
		{
			m_vertices.Add(new CustomLineVertex());
		}
		m_vertices.RemoveRange(count, m_vertices.Count - count);
		UpdateWidths();
	}

	public void SetWidth(float start, float end)
	{
		m_startWidth = start;
		m_endWidth = end;
		UpdateWidths();
	}

	public void SetPosition(int index, Vector3 position)
	{
		m_vertices[index].position = position;
	}

	void UpdateWidths()
	{
		for (int i = 0; i < m_vertices.Count; ++i)
		{
			float t = m_vertices.Count > 1 ? (float)i / (m_vertices.Count - 1) : 0f;
			m_vertices[i].width = Mathf.Lerp(m_startWidth, m_endWidth, t);
		}
	}
}
