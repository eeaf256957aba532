/*
 * Tutorial viewer with three categories, each an inspector-set array of pages holding an atlas, a
 * sprite name and text. Category buttons select a category and reset it to its first page;
 * previous and next buttons step through the pages. A category change enlarges that category's
 * button, moves the indicator under it, enables the paging buttons only where a neighbouring page
 * exists and loads the page into the sprite and label. Paging redoes just the button state and the
 * page. The cancel button only raises OnCancel.
 */
using System;
using UnityEngine;

internal class GameTutorialUI : MonoBehaviour
{
    /// <summary>
    /// Serializable so the page arrays can be filled in through the inspector.
    /// </summary>
    [Serializable]
    private class TutorialConfig
    {
        public UIAtlas tutorialAtlas;
        public string tutorialSprite;
        public string tutorialText;
    }

    private enum TutorialType
    {
        Building,
        Card,
        Carbon,
    }

    /// <summary>
    /// Raised by the cancel button; this class does not hide itself.
    /// </summary>
    public event Action OnCancel;

    [SerializeField]
    private TutorialConfig[] m_buildingTutorialConfigs;

    [SerializeField]
    private TutorialConfig[] m_cardTutorialConfigs;

    [SerializeField]
    private TutorialConfig[] m_carbonTutorialConfigs;

    [SerializeField]
    private UIButton m_buildingTutorialLabel;

    [SerializeField]
    private UIButton m_cardTutorialLabel;

    [SerializeField]
    private UIButton m_carbonTutorialLabel;

    [SerializeField]
    private UISprite m_tutorialTypeIndicator;

    [SerializeField]
    private UIButton m_preTutorialButton;

    [SerializeField]
    private UIButton m_postTutorialButton;

    [SerializeField]
    private UIButton m_extraPostTutorialButton;

    [SerializeField]
    private UIButton m_cancelButton;

    [SerializeField]
    private UISprite m_tutorialSprite;

    [SerializeField]
    private UILabel m_tutorialInfo;

    /// <summary>
    /// Scale for the selected category button; the other two get m_labelUnselectScale.
    /// </summary>
    [SerializeField]
    private Vector3 m_labelSelectScale = Vector3.one;

    [SerializeField]
    private Vector3 m_labelUnselectScale = new Vector3(0.75f, 0.75f, 0.75f);

    /// <summary>
    /// Never assigned before Start, so the first view is the enum's first member, Building, at page
    /// 0.
    /// </summary>
    private TutorialType m_currentTutorialType;
    private int m_currentTutorialIndex;

    private void Start()
    {
        m_cancelButton.onClick.Add(new EventDelegate(CancelCallback));
        m_buildingTutorialLabel.onClick.Add(new EventDelegate(ShowBuildingTutorial));
        m_cardTutorialLabel.onClick.Add(new EventDelegate(ShowCardTutorial));
        m_carbonTutorialLabel.onClick.Add(new EventDelegate(ShowCarbonTutorial));

        m_preTutorialButton.onClick.Add(new EventDelegate(ShowPreTutorial));
        m_postTutorialButton.onClick.Add(new EventDelegate(ShowPostTutorial));
        // Both next buttons advance by one page and are enabled and disabled together.
        m_extraPostTutorialButton.onClick.Add(new EventDelegate(ShowPostTutorial));

        UpdateTutorialType(m_currentTutorialType, m_currentTutorialIndex);
    }

    private void CancelCallback()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
    }

    private void ShowBuildingTutorial()
    {
        // Clicking the category already shown is ignored, so its current page is kept instead of
        // resetting to 0.
        if (m_currentTutorialType == TutorialType.Building)
        {
            return;
        }

        m_currentTutorialType = TutorialType.Building;
        m_currentTutorialIndex = 0;
        UpdateTutorialType(m_currentTutorialType, m_currentTutorialIndex);
    }

    private void ShowCardTutorial()
    {
        if (m_currentTutorialType == TutorialType.Card)
        {
            return;
        }

        m_currentTutorialType = TutorialType.Card;
        m_currentTutorialIndex = 0;
        UpdateTutorialType(m_currentTutorialType, m_currentTutorialIndex);
    }

    private void ShowCarbonTutorial()
    {
        if (m_currentTutorialType == TutorialType.Carbon)
        {
            return;
        }

        m_currentTutorialType = TutorialType.Carbon;
        m_currentTutorialIndex = 0;
        UpdateTutorialType(m_currentTutorialType, m_currentTutorialIndex);
    }

    private void ShowPreTutorial()
    {
        // The index stays in range only through UpdatePrePostButton, which disables this button at
        // page 0 and the next buttons at the last page.
        m_currentTutorialIndex--;
        UpdatePrePostButton(m_currentTutorialType, m_currentTutorialIndex);
        UpdateTutorialData(m_currentTutorialType, m_currentTutorialIndex);
    }

    private void ShowPostTutorial()
    {
        m_currentTutorialIndex++;
        UpdatePrePostButton(m_currentTutorialType, m_currentTutorialIndex);
        UpdateTutorialData(m_currentTutorialType, m_currentTutorialIndex);
    }

    /// <summary>
    /// Full refresh used at start and on a category change; paging skips the scale and indicator
    /// steps because the category stays the same.
    /// </summary>
    private void UpdateTutorialType(TutorialType tutorialType, int tutorialIndex)
    {
        switch (tutorialType)
        {
            case TutorialType.Building:
                m_buildingTutorialLabel.transform.localScale = m_labelSelectScale;
                m_cardTutorialLabel.transform.localScale = m_labelUnselectScale;
                m_carbonTutorialLabel.transform.localScale = m_labelUnselectScale;
                break;
            case TutorialType.Card:
                m_buildingTutorialLabel.transform.localScale = m_labelUnselectScale;
                m_cardTutorialLabel.transform.localScale = m_labelSelectScale;
                m_carbonTutorialLabel.transform.localScale = m_labelUnselectScale;
                break;
            case TutorialType.Carbon:
                m_buildingTutorialLabel.transform.localScale = m_labelUnselectScale;
                m_cardTutorialLabel.transform.localScale = m_labelUnselectScale;
                m_carbonTutorialLabel.transform.localScale = m_labelSelectScale;
                break;
        }

        UpdateIndicator(tutorialType);
        UpdatePrePostButton(tutorialType, tutorialIndex);
        UpdateTutorialData(tutorialType, tutorialIndex);
    }

    private void UpdateIndicator(TutorialType tutorialType)
    {
        // Only x is copied from the selected button, so the indicator keeps its own y and z.
        Vector3 targetPosition = Vector3.zero;

        switch (tutorialType)
        {
            case TutorialType.Building:
                targetPosition = m_buildingTutorialLabel.transform.localPosition;
                break;
            case TutorialType.Card:
                targetPosition = m_cardTutorialLabel.transform.localPosition;
                break;
            case TutorialType.Carbon:
                targetPosition = m_carbonTutorialLabel.transform.localPosition;
                break;
        }

        Vector3 originalPosition = m_tutorialTypeIndicator.transform.localPosition;
        originalPosition.x = targetPosition.x;
        m_tutorialTypeIndicator.transform.localPosition = originalPosition;
    }

    private void UpdatePrePostButton(TutorialType tutorialType, int index)
    {
        // All three start disabled and are enabled by bounds: with three pages, index 0 enables
        // only next, index 1 enables both and index 2 only previous; with one page none is
        // enabled.
        m_preTutorialButton.isEnabled = false;
        m_postTutorialButton.isEnabled = false;
        m_extraPostTutorialButton.isEnabled = false;

        switch (tutorialType)
        {
            case TutorialType.Building:
                if (index > 0)
                {
                    m_preTutorialButton.isEnabled = true;
                }

                if (index < m_buildingTutorialConfigs.Length - 1)
                {
                    m_postTutorialButton.isEnabled = true;
                    m_extraPostTutorialButton.isEnabled = true;
                }
                break;
            case TutorialType.Card:
                if (index > 0)
                {
                    m_preTutorialButton.isEnabled = true;
                }

                if (index < m_cardTutorialConfigs.Length - 1)
                {
                    m_postTutorialButton.isEnabled = true;
                    m_extraPostTutorialButton.isEnabled = true;
                }
                break;
            case TutorialType.Carbon:
                if (index > 0)
                {
                    m_preTutorialButton.isEnabled = true;
                }

                if (index < m_carbonTutorialConfigs.Length - 1)
                {
                    m_postTutorialButton.isEnabled = true;
                    m_extraPostTutorialButton.isEnabled = true;
                }
                break;
        }
    }

    private void UpdateTutorialData(TutorialType tutorialType, int index)
    {
        TutorialConfig[] tutorialConfig = GetTutorialConfigs(tutorialType);
        // Requires each category array to hold at least one page, since a category change always
        // loads index 0.
        AssertUtil.Assert(index < tutorialConfig.Length);

        m_tutorialSprite.atlas = tutorialConfig[index].tutorialAtlas;
        m_tutorialSprite.spriteName = tutorialConfig[index].tutorialSprite;
        m_tutorialInfo.text = tutorialConfig[index].tutorialText;
    }

    private TutorialConfig[] GetTutorialConfigs(TutorialType tutorialType)
    {
        switch (tutorialType)
        {
            case TutorialType.Building:
                return m_buildingTutorialConfigs;
            case TutorialType.Card:
                return m_cardTutorialConfigs;
            case TutorialType.Carbon:
                return m_carbonTutorialConfigs;
            default:
                // Not reached for any of the three declared categories.
                AssertUtil.Assert(false);
                return null;
        }
    }
}
