/*
 * Feeds an NGUILineRenderer a random polyline across the screen, centred on x 0, with evenly
 * spaced x steps and a random height for each point.
 */
using UnityEngine;

internal class LineRenderTest : MonoBehaviour 
{	
	[SerializeField]
	private NGUILineRenderer m_lineRenderer;
	
	[SerializeField]
	private int m_lineSegmentCount = 120;
	[SerializeField]
	private float m_lineStartOffset = 32f;
	[SerializeField]
	private float m_lineVerticalRange = 64f;
	
	void Awake()
	{
		AssertUtil.Assert (m_lineRenderer != null);
	}
	
	void Start()
	{
		// 根据当前屏幕分辨率生成点
		
		int screenWidth = Screen.width;
		float halfScreenWidth = (float)screenWidth * 0.5f;
		float lineLength = screenWidth - m_lineStartOffset * 2f;
		// The length is shared among segment count minus 1 gaps, so the last point ends at the
		// right margin; for example, width 800, offset 32 and 120 points give 736/119 ≈ 6.18.
		float lineDuration = lineLength / (m_lineSegmentCount - 1);
		var vec = new Vector3 (-halfScreenWidth + m_lineStartOffset, Random.Range(m_lineVerticalRange, -m_lineVerticalRange), 0f);
		for (int i = 0; i < m_lineSegmentCount; ++i)
		{
			m_lineRenderer.AddPoint(vec);
			vec.x += lineDuration;
			vec.y = Random.Range(m_lineVerticalRange, -m_lineVerticalRange);
		}
	}
}
