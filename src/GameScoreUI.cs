/*
 * Shows a set of six score panels in a scrollable grid and, for whichever panel is centered, shows
 * the arrows for neighbouring panels and fills the confirm panel with a matching icon type and a
 * grade description. Each score setter updates its panel and keeps the number, so OnScoreCenter
 * can later grade that cached value through GameScore.Singleton. Start hooks the grid's centering
 * event before recentering, and relays the confirm panel's confirm event through OnConfirm. Assign
 * scores before a panel is centered, because grading reads the cached values, which start at zero.
 */
using System;
using UnityEngine;

class GameScoreUI : MonoBehaviour
{
    [SerializeField]
    UIGrid m_scoreGrid;

    [SerializeField]
    BaseScoreInfoUI m_overallScore;

    [SerializeField]
    BaseScoreInfoUI m_populationScore;

    [SerializeField]
    BaseScoreInfoUI m_powerScore;

    [SerializeField]
    BaseScoreInfoUI m_pollutionScore;

    [SerializeField]
    BaseScoreInfoUI m_happinessScore;

    [SerializeField]
    BaseScoreInfoUI m_emissionScore;

    /// <summary>
    /// Arrow sprites that are shown only when a panel exists before or after the centered one.
    /// </summary>
    [SerializeField]
    UISprite m_preScoreIndicator;
    [SerializeField]
    UISprite m_postScoreIndicator;

    [SerializeField]
    OperationObjectBaseConfirmUI m_confirmUI;

    /// <summary>
    /// Raised through ConfirmCallback whenever the confirm panel reports a confirm.
    /// </summary>
    public event System.Action OnConfirm;

    int m_overallScoreValue;
    public int OverallScore
    {
        // The getter is private so that only OnScoreCenter reads the cached value when it looks up
        // a grade; the other five score properties follow the same pattern.
        private get
        {
            return m_overallScoreValue;
        }
        set
        {
            // The panel and the cache are written together, so the grade always matches the number
            // on screen.
            m_overallScore.Score = value;
            m_overallScoreValue = value;
        }
    }

    int m_populationScoreValue;
    public int PopulationScore
    {
        private get
        {
            return m_populationScoreValue;
        }
        set
        {
            m_populationScore.Score = value;
            m_populationScoreValue = value;
        }
    }

    int m_powerScoreValue;
    public int PowerScore
    {
        private get
        {
            return m_powerScoreValue;
        }
        set
        {
            m_powerScore.Score = value;
            m_powerScoreValue = value;
        }
    }

    int m_pollutionScoreValue;
    public int PollutionScore
    {
        private get
        {
            return m_pollutionScoreValue;
        }
        set
        {
            m_pollutionScore.Score = value;
            m_pollutionScoreValue = value;
        }
    }

    int m_happinessScoreValue;
    public int HappinessScore
    {
        private get
        {
            return m_happinessScoreValue;
        }
        set
        {
            m_happinessScore.Score = value;
            m_happinessScoreValue = value;
        }
    }

    int m_emissionScoreValue;
    public int EmissionScore
    {
        private get
        {
            return m_emissionScoreValue;
        }
        set
        {
            m_emissionScore.Score = value;
            m_emissionScoreValue = value;
        }
    }

    /// <summary>
    /// Write-only; the value goes straight to the confirm panel and is not stored here.
    /// </summary>
    public OperationObjectBaseConfirmUI.ConfirmMode Mode
    {
        set
        {
            m_confirmUI.Mode = value;
        }
    }

    void Start()
    {
        m_scoreGrid.GetComponent<UICenterOnChild>().onCenter += OnScoreCenter;
        // The handler is attached first, so recentering can update the arrows and confirm panel
        // for the starting panel.
        m_scoreGrid.GetComponent<UICenterOnChild>().Recenter();

        m_confirmUI.OnConfirm += ConfirmCallback;
    }

    void OnScoreCenter(GameObject centeredObject)
    {
        // Both arrows are hidden and then re-enabled by position. With six panels, index 0 shows
        // only the post arrow, index 5 only the pre arrow, and index 2 shows both.
        m_preScoreIndicator.gameObject.SetActive(false);
        m_postScoreIndicator.gameObject.SetActive(false);

        int currentIndex = m_scoreGrid.GetIndex(centeredObject.transform);
        int totalScoreCount = m_scoreGrid.GetChildList().Count;

        if(currentIndex > 0)
        {
            m_preScoreIndicator.gameObject.SetActive(true);
        }

        if(currentIndex < totalScoreCount - 1)
        {
            m_postScoreIndicator.gameObject.SetActive(true);
        }

        // Each panel maps to its own indicator type and grade lookup. A centered object that
        // matches no panel leaves the confirm panel's type and info as they were.
        if(centeredObject == m_overallScore.gameObject)
        {
            m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Info;
            m_confirmUI.Info = GameScore.Singleton.GetOverallGradeInfo(GameScore.Singleton.GetScoreGrade(OverallScore));
        }
        else if(centeredObject == m_populationScore.gameObject)
        {
            m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Event;
            m_confirmUI.Info = GameScore.Singleton.GetPopulationGradeInfo(GameScore.Singleton.GetScoreGrade(PopulationScore));
        }
        else if(centeredObject == m_powerScore.gameObject)
        {
            m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.News1;
            m_confirmUI.Info = GameScore.Singleton.GetPowerGradeInfo(GameScore.Singleton.GetScoreGrade(PowerScore));
        }
        else if(centeredObject == m_pollutionScore.gameObject)
        {
            m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Env4;
            m_confirmUI.Info = GameScore.Singleton.GetPollutionGradeInfo(GameScore.Singleton.GetScoreGrade(PollutionScore));
        }
        else if(centeredObject == m_happinessScore.gameObject)
        {
            m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.News2;
            m_confirmUI.Info = GameScore.Singleton.GetHappinessGradeInfo(GameScore.Singleton.GetScoreGrade(HappinessScore));
        }
        else if(centeredObject == m_emissionScore.gameObject)
        {
            m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Market;
            m_confirmUI.Info = GameScore.Singleton.GetEmissionGradeInfo(GameScore.Singleton.GetScoreGrade(EmissionScore));
        }
    }

    void ConfirmCallback()
    {
        // The delegate is null when nothing has subscribed, so invoking it without this check
        // would throw.
        if (OnConfirm != null)
        {
            OnConfirm();
        }
    }
}
