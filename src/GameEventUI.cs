/*
 * Drives the event and statistics panel: it keeps one scrollable grid of event entries per event
 * type, switches between them through a row of type selectors, and draws the city figures from a
 * GameInfoData onto circular diagrams and histograms. Start routes every selector's OnSelect to
 * OnTypeSelect, puts all selectors into the unselected look and then selects the first, so
 * m_currentTypeSelector is set from then on. CreateEvent adds entries to the grid for the event's
 * type, ClearEvents destroys them, and ResetEvents or a selection lays the grids out again through
 * Reset. Assigning Data recomputes every chart at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件UI
/// </summary>
class GameEventUI : MonoBehaviour
{
    /// <summary>
    /// One entry per event type; GetEventTypeGrid and OnTypeSelect search it in order and stop at
    /// the first match.
    /// </summary>
    [SerializeField]
    private EventTypeGrid[] m_eventTypeGrids;
    [SerializeField]
    private GameObject m_eventPrefab;

    /// <summary>
    /// SetIndicator indexes this array by the numeric value of EventType, so its order must follow
    /// the enum order.
    /// </summary>
    [SerializeField]
    private GameTypeSelectUI[] m_typeSelectors;
    [SerializeField]
    private int m_typeUnselectDepth;
    [SerializeField]
    private int m_typeSelectDepth = 1;
    [SerializeField]
    private Vector3 m_typeSelectScale = new Vector3(1, 1, 1);
    [SerializeField]
    private Vector3 m_typeUnselectScale = new Vector3(0.67f, 0.67f, 0.67f);
    /// <summary>
    /// Added to every selector's local position in Start and subtracted again when a selector
    /// becomes current, so with the default (0, -32, 0) unselected selectors sit 32 units lower
    /// than the selected one.
    /// </summary>
    [SerializeField]
    private Vector3 m_typeUnselectOffset = new Vector3(0, -32, 0);
    /// <summary>
    /// Null until Start selects the first selector; afterwards it holds the selector drawn with the
    /// selected depth, scale and position.
    /// </summary>
    private GameTypeSelectUI m_currentTypeSelector;

    [SerializeField]
    private CircularDiagramUI m_populationUI;
    [SerializeField]
    private CircularDiagramUI m_pollutionUI;
    [SerializeField]
    private CircularDiagramUI m_happinessUI;
    [SerializeField]
    private HistogramUI m_moneyUI;
    [SerializeField]
    private HistogramUI m_powerUI;
    [SerializeField]
    private CircularDiagramUI m_moneyEarnUI;
    [SerializeField]
    private CircularDiagramUI m_moneyCostUI;

    /// <summary>
    /// Write-only: each assignment refreshes all charts immediately, and the data itself is not
    /// kept.
    /// </summary>
    public GameInfoData Data { set { UpdateInfoUI(value); } }

    /// <summary>
    /// event type grid
    /// </summary>
    [Serializable]
    class EventTypeGrid
    {
        /// <summary>
        /// Matched against EventData.Type in GetEventTypeGrid; ClearEvents leaves the EventType.All
        /// entry alone.
        /// </summary>
        public EventType type;
        /// <summary>
        /// Compared with the selector passed to OnTypeSelect to find which grid to lay out again.
        /// </summary>
        public GameTypeSelectUI typeUI;
        public GameEventIndicatorUI indicatorUI;
        /// <summary>
        /// Must carry a UIGrid with a UICenterOnChild on the same object and a UIScrollView above
        /// it, as Reset asserts.
        /// </summary>
        public GameObject grid;
    }

    /// <summary>
    /// 清空当前事件
    /// </summary>
    public void ClearEvents()
    {
        for (int i = 0; i < m_eventTypeGrids.Length; i++)
        {
            // The EventType.All grid is skipped, so its entries and indicator survive a clear.
            if (m_eventTypeGrids[i].type != EventType.All)
            {
                UIGrid grid = m_eventTypeGrids[i].grid.GetComponent<UIGrid>();
                List<Transform> children = grid.GetChildList();
                for (int j = 0; j < children.Count; j++)
                {
                    Transform child = children[j];
                    // Each child is taken out of the grid and detached before Destroy, because
                    // Unity only destroys objects at the end of the frame and the child would
                    // otherwise still sit under the grid's transform until then.
                    grid.RemoveChild(child);
                    child.parent = null;
                    GameObject.Destroy(child.gameObject);
                }
                m_eventTypeGrids[i].indicatorUI.UpdateSprite(null);
            }
        }
    }

    /// <summary>
    /// 重置当前事件
    /// </summary>
    public void ResetEvents()
    {
        for (int i = 0; i < m_eventTypeGrids.Length; i++)
        {
            // Lays out every grid again, including the EventType.All one that ClearEvents does not
            // touch.
            Reset(m_eventTypeGrids[i].grid);
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    void Reset(GameObject grid)
    {
        UIGrid uiGrid = grid.GetComponent<UIGrid>();
        AssertUtil.Assert(uiGrid != null);
        // Reposition comes first so the children are laid out before the scroll view and the
        // centering read their positions.
        uiGrid.Reposition();

        UICenterOnChild uiCenterChild = uiGrid.GetComponent<UICenterOnChild>();
        AssertUtil.Assert(uiCenterChild != null);

        UIScrollView uiScrollView = NGUITools.FindInParents<UIScrollView>(uiCenterChild.gameObject);
        AssertUtil.Assert(uiScrollView != null);
        // The scroll view goes back to its start position before Recenter centers it on a child.
        uiScrollView.ResetPosition();
        uiCenterChild.Recenter();
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    private void UpdateInfoUI(GameInfoData data)
    {
        Game game = Game.Singleton;
        // The next level's population range decides the case: a range beginning at zero or below
        // shows the diagram as full at 100%, otherwise progress is measured within the current
        // level's range.
        ValueRange range = game.GetCityLevelPopulation(data.CityLevel + 1);
        if (range.begin <= 0)
        {
            m_populationUI.Value = 1f;
            m_populationUI.SpriteValue = "100%";
        }
        else
        {
            ValueRange lastRange = game.GetCityLevelPopulation(data.CityLevel);
            // Progress is the population's place between the current level's begin and end,
            // clamped to 0..1 so values outside the range show as 0% or 100%.
            float ratio = (data.Population - lastRange.begin) / (lastRange.end - lastRange.begin);
            ratio = Mathf.Clamp01(ratio);

            m_populationUI.Value = ratio;
            m_populationUI.SpriteValue = string.Format("{0:F1}%", ratio * 100f);
        }
        m_populationUI.ExtraInfo1 = data.Tourism.ToString();
        m_populationUI.ExtraInfo2 = string.Format("{0:F1}%", data.GrowthRate * 100);
        m_populationUI.ExtraInfo3 = data.Population.ToString();

        // Pollution is drawn inverted: a pollution of 0.3 shows the diagram at 0.7 and the label
        // "70.0%".
        m_pollutionUI.Value = 1f - data.Pollution;
        m_pollutionUI.SpriteValue = string.Format("{0:F1}%", (1f - data.Pollution) * 100);
        m_pollutionUI.ExtraInfo1 = string.Format("{0:F1}", data.PollutionIncrease);
        m_pollutionUI.ExtraInfo2 = string.Format("{0:F1}", data.PollutionDecrease);

        m_happinessUI.Value = data.Happiness;
        m_happinessUI.SpriteValue = string.Format("{0:F1}%", data.Happiness * 100);
        m_happinessUI.ExtraInfo1 = string.Format("{0:F1}%", data.PowerUnhappiness * 100);
        m_happinessUI.ExtraInfo2 = string.Format("{0:F1}%", data.PollutionUnhappiness * 100);

        // Earnings fill the left bar to half scale and costs are sized relative to them: earning
        // 200 and spending 100 gives 0.5 and 0.25; with no earnings both bars drop to zero.
        if (data.MoneyEarn > 0)
        {
            m_moneyUI.SetLeft(0.5f, ((int)data.MoneyEarn).ToString());
            m_moneyUI.SetRight(data.MoneyCost / data.MoneyEarn * 0.5f, ((int)data.MoneyCost).ToString());
        }
        else
        {
            m_moneyUI.SetLeft(0, "0");
            m_moneyUI.SetRight(0, "0");
        }

        // Here cost is the fixed half-scale side and production is sized relative to it: producing
        // 30 against a cost of 60 sets the left bar to 0.25.
        if (data.PowerCost > 0)
        {
            m_powerUI.SetLeft(data.PowerProduct / data.PowerCost * 0.5f, string.Format("{0:F1}", data.PowerProduct));
            m_powerUI.SetRight(0.5f, string.Format("{0:F1}", data.PowerCost));
        }
        else
        {
            m_powerUI.SetLeft(0, "0");
            m_powerUI.SetRight(0, "0");
        }

        // The income diagram is drawn as cumulative boundaries, Value then ExtraValue1 then
        // ExtraValue2, and government takes what remains: earning 100 with 20 from tourism, 30
        // from revenue and 10 from power gives 0.2, 0.5 and 0.6 and labels 20.0%, 30.0%, 10.0% and
        // 40.0%.
        if (data.MoneyEarn > 0)
        {
            float ratioTourism = data.MoneyEarnTourism / data.MoneyEarn;
            float ratioRevenue = data.MoneyEarnRevenue / data.MoneyEarn;
            float ratioPower = data.MoneyEarnPower / data.MoneyEarn;
            float ratioGovernment = 1 - ratioTourism - ratioRevenue - ratioPower;
            m_moneyEarnUI.SpriteValue = ((int)data.MoneyEarn).ToString();
            m_moneyEarnUI.Value = ratioTourism;
            m_moneyEarnUI.ExtraValue1 = ratioTourism + ratioRevenue;
            m_moneyEarnUI.ExtraValue2 = ratioTourism + ratioRevenue + ratioPower;
            m_moneyEarnUI.ExtraInfo1 = string.Format("{0:F1}%", ratioTourism * 100);
            m_moneyEarnUI.ExtraInfo2 = string.Format("{0:F1}%", ratioRevenue * 100);
            m_moneyEarnUI.ExtraInfo3 = string.Format("{0:F1}%", ratioPower * 100);
            m_moneyEarnUI.ExtraInfo4 = string.Format("{0:F1}%", ratioGovernment * 100);
        }
        else
        {
            m_moneyEarnUI.SpriteValue = "0";
            m_moneyEarnUI.Value = 0;
            m_moneyEarnUI.ExtraValue1 = 0;
            m_moneyEarnUI.ExtraValue2 = 0;
            m_moneyEarnUI.ExtraInfo1 = string.Format("{0:F1}%", 0);
            m_moneyEarnUI.ExtraInfo2 = string.Format("{0:F1}%", 0);
            m_moneyEarnUI.ExtraInfo3 = string.Format("{0:F1}%", 0);
            m_moneyEarnUI.ExtraInfo4 = string.Format("{0:F1}%", 0);
        }

        // Costs use the same cumulative layout: maintenance, then resources, then carbon, with the
        // remainder shown as other.
        if (data.MoneyCost > 0)
        {
            float ratioMaintain = data.MoneyCostPower / data.MoneyCost;
            float ratioResource = data.MoneyCostResource / data.MoneyCost;
            float ratioCarbon = data.MoneyCostCarbon / data.MoneyCost;
            float ratioOther = 1 - ratioMaintain - ratioResource - ratioCarbon;
            m_moneyCostUI.SpriteValue = ((int)data.MoneyCost).ToString();
            m_moneyCostUI.Value = ratioMaintain;
            m_moneyCostUI.ExtraValue1 = ratioMaintain + ratioResource;
            m_moneyCostUI.ExtraValue2 = ratioMaintain + ratioResource + ratioCarbon;
            m_moneyCostUI.ExtraInfo1 = string.Format("{0:F1}%", ratioMaintain * 100);
            m_moneyCostUI.ExtraInfo2 = string.Format("{0:F1}%", ratioResource * 100);
            m_moneyCostUI.ExtraInfo3 = string.Format("{0:F1}%", ratioCarbon * 100);
            m_moneyCostUI.ExtraInfo4 = string.Format("{0:F1}%", ratioOther * 100);
        }
        else
        {
            m_moneyCostUI.SpriteValue = "0";
            m_moneyCostUI.Value = 0f;
            m_moneyCostUI.ExtraValue1 = 0;
            m_moneyCostUI.ExtraValue2 = 0;
            m_moneyCostUI.ExtraInfo1 = string.Format("{0:F1}%", 0);
            m_moneyCostUI.ExtraInfo2 = string.Format("{0:F1}%", 0);
            m_moneyCostUI.ExtraInfo3 = string.Format("{0:F1}%", 0);
            m_moneyCostUI.ExtraInfo4 = string.Format("{0:F1}%", 0);
        }
    }

    private void Start()
    {
        // Every selector's OnSelect goes to OnTypeSelect, so a click on any selector switches the
        // shown grid.
        for (int i = 0; i < m_typeSelectors.Length; i++)
        {
            m_typeSelectors[i].OnSelect += OnTypeSelect;
        }
        // At least one selector is required because Start selects index 0.
        AssertUtil.Assert(m_typeSelectors.Length > 0);
        for (int i = 0; i < m_typeSelectors.Length; i++)
        {
            m_typeSelectors[i].Depth = m_typeUnselectDepth;
            m_typeSelectors[i].Scale = m_typeUnselectScale;
            // All selectors start in the unselected look, the first one included, so OnTypeSelect
            // can lift it back by the same offset.
            m_typeSelectors[i].gameObject.transform.localPosition += m_typeUnselectOffset;
        }
        // m_currentTypeSelector is still null here, so only the select half of OnTypeSelect runs
        // for the first selector.
        OnTypeSelect(m_typeSelectors[0]);
    }

    /// <summary>
    /// 选中类型回调
    /// </summary>
    private void OnTypeSelect(GameTypeSelectUI typeSelect)
    {
        // Reselecting the current selector does nothing; without this guard the offset would be
        // subtracted again and the selector would climb higher on each repeat.
        if (!object.ReferenceEquals(typeSelect, m_currentTypeSelector))
        {
            if (m_currentTypeSelector != null)
            {
                m_currentTypeSelector.Depth = m_typeUnselectDepth;
                m_currentTypeSelector.Scale = m_typeUnselectScale;
                m_currentTypeSelector.gameObject.transform.localPosition += m_typeUnselectOffset;
                m_currentTypeSelector.Indicator = 0;
            }
            m_currentTypeSelector = typeSelect;
            m_currentTypeSelector.Depth = m_typeSelectDepth;
            m_currentTypeSelector.Scale = m_typeSelectScale;
            m_currentTypeSelector.gameObject.transform.localPosition -= m_typeUnselectOffset;
            // The newly selected type's indicator is cleared too, so selecting a type resets its
            // count.
            m_currentTypeSelector.Indicator = 0;
            // Only the first grid whose typeUI is this selector is reset; a selector with no grid
            // only changes its look.
            for (int i = 0; i < m_eventTypeGrids.Length; i++)
            {
                if (m_eventTypeGrids[i].typeUI == typeSelect)
                {
                    Reset(m_eventTypeGrids[i].grid);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 添加事件
    /// </summary>
    public GameObject CreateEvent(EventData eventData)
    {
        // The prefab must carry a UILabel for the description; the entry is parented here but not
        // repositioned, so the grid is laid out only by a later Reset.
        GameObject child = GameObject.Instantiate(m_eventPrefab) as GameObject;
        // An event type with no configured grid yields null here, and the next line would then
        // throw.
        GameObject grid = GetEventTypeGrid(eventData.Type);
        child.transform.parent = grid.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
        child.GetComponent<UILabel>().text = eventData.Description;
        return child;
    }

    /// <summary>
    /// 获取事件类型网格
    /// </summary>
    private GameObject GetEventTypeGrid(EventType eventType)
    {
        for (int i = 0; i < m_eventTypeGrids.Length; i++)
        {
            if (m_eventTypeGrids[i].type == eventType)
            {
                return m_eventTypeGrids[i].grid;
            }
        }
        return null;
    }

    /// <summary>
    /// 设置选中视图的标识
    /// </summary>
    public void SetIndicator(EventType type, int value)
    {
        // The EventType value cast to int is the selector index, and the assert checks that it is
        // within the array.
        AssertUtil.Assert(m_typeSelectors.Length > (int)type);
        m_typeSelectors[(int)type].Indicator = value;
    }
}
