/*
 * Shows the compact status bar from GameInfoData and turns vertical drags on it into OnDragUp or
 * OnDragDown once the total vertical travel of a drag reaches m_dragThreshold.
 */
using System;
using UnityEngine;

/// <summary>
/// 信息UI
/// </summary>
class GameInfoUI : MonoBehaviour
{
    [SerializeField]
    private UILabel m_happyLabel;
    [SerializeField]
    private UILabel m_powerLabel;
    [SerializeField]
    private UILabel m_pollutionLabel;
    [SerializeField]
    private UILabel m_populationLabel;
    [SerializeField]
    private UILabel m_moneyLabel;

    [SerializeField]
    private float m_dragThreshold = 16f;
    /// <summary>
    /// Sum of the drag deltas since the last drag start; only its y part is read.
    /// </summary>
    Vector2 endDragPoint;

    public event Action OnDragUp;
    public event Action OnDragDown;

    public GameInfoData Data
    {
        set
        {
            float happy = value.Happiness * 100f;
            m_happyLabel.text = ((int)happy).ToString() + "%";
            float powerRatio = 0f;
            if (value.PowerCost > 0)
            {
                // Surplus relative to demand: producing 120 against a cost of 100 shows 20%, and
                // with no cost the label shows 0%.
                powerRatio = (value.PowerProduct - value.PowerCost) / value.PowerCost;
            }
            m_powerLabel.text = ((int)(powerRatio * 100)).ToString() + "%";
            float pollutionRatio = 1f - value.Pollution;
            pollutionRatio = Mathf.Clamp01(pollutionRatio);
            m_pollutionLabel.text = ((int)(pollutionRatio * 100)).ToString() + "%";
            // The population slot shows the city level, not a head count.
            m_populationLabel.text = value.CityLevel.ToString();
            m_moneyLabel.text = ((int)value.Money).ToString();
        }
    }

    /// <summary>
    /// 开始拖动
    /// </summary>
    void OnDragStart()
    {
        // Cleared so each drag is measured on its own.
        endDragPoint = Vector2.zero;
    }

    /// <summary>
    /// 拖动事件
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        endDragPoint += delta;
    }

    /// <summary>
    /// 结束拖动事件
    /// </summary>
    void OnDragEnd()
    {
        // Drags shorter than the threshold in either direction raise nothing; with the default 16,
        // a total of +18 raises OnDragUp, -16 raises OnDragDown, and +10 raises neither.
        if (endDragPoint.y >= m_dragThreshold)
        {
            if (OnDragUp != null)
            {
                OnDragUp();
            }
        }
        else if (endDragPoint.y <= -m_dragThreshold)
        {
            if (OnDragDown != null)
            {
                OnDragDown();
            }
        }
    }
}
