/*
 * Two-bar chart in which each side sets a sprite's fill amount and places its value label above
 * the bar in proportion to that fill.
 */
using UnityEngine;

internal class HistogramUI : MonoBehaviour
{
    [SerializeField]
    private float m_valuePositionAdjustFactor;

    [SerializeField]
    private Vector3 m_valuePositionAdjustOffset;

    [SerializeField]
    private UISprite m_leftLine;

    [SerializeField]
    private UILabel m_leftLineValue;

    [SerializeField]
    private UISprite m_rightLine;

    [SerializeField]
    private UILabel m_rightLineValue;

    [SerializeField]
    private Vector3 m_baseLeftLineValuePosition;

    [SerializeField]
    private Vector3 m_baseRightLineValuePosition;

    public void SetLeft(float linePercent, string lineValue)
    {
        m_leftLine.fillAmount = linePercent;
        m_leftLineValue.text = lineValue;
        // The label rises by factor times the clamped fill, e.g. factor 200 with 0.25 moves it 50
        // up from the base before the offset is added; values past 0..1 move it no further, though
        // fillAmount gets the raw value.
        m_leftLineValue.transform.localPosition = m_baseLeftLineValuePosition + Vector3.up * (m_valuePositionAdjustFactor * Mathf.Clamp01(linePercent)) + m_valuePositionAdjustOffset;
    }

    public void SetRight(float linePercent, string lineValue)
    {
        m_rightLine.fillAmount = linePercent;
        m_rightLineValue.text = lineValue;
        m_rightLineValue.transform.localPosition = m_baseRightLineValuePosition + Vector3.up * (m_valuePositionAdjustFactor * Mathf.Clamp01(linePercent)) + m_valuePositionAdjustOffset;
    }
}
