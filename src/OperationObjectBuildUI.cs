/*
 * Shows build options as a scrollable, centering carousel. Setting BuildInfos destroys the old
 * cards, makes one card per option in the grid and recenters. The onCenter handler maps the
 * centered card back to m_buildInfos by grid index, then updates the current type, the confirm
 * text and cost, and the previous/next buttons. Confirm raises OnBuild with the current type, and
 * cancel raises OnBuildCancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class OperationObjectBuildUI : MonoBehaviour
{
    public event Action<OperationObjectBuildType> OnBuild;
    public event Action OnBuildCancel;

    [SerializeField]
    GameObject m_buildInfoPrefab;
    [SerializeField]
    UIGrid m_infoGrid;
    [SerializeField]
    UIScrollView m_scrollView;
    [SerializeField]
    OperationObjectBaseConfirmUI m_confirmUI;
    [SerializeField]
    UIButton m_preBuildButton;
    [SerializeField]
    UIButton m_postBuildButton;

    /// <summary>
    /// Is None after removal and the first option's type after creation; from then on it follows
    /// the centered card.
    /// </summary>
    OperationObjectBuildType m_currentBuildType;
    /// <summary>
    /// Kept in the same order as the grid's cards, because onCenter uses the grid index to look up
    /// an option here.
    /// </summary>
    readonly List<OperationObjectBuildInfo> m_buildInfos
        = new List<OperationObjectBuildInfo>();

    public List<OperationObjectBuildInfo> BuildInfos
    {
        set
        {
            // The old cards are removed before the new ones are added, and the scroll position is
            // reset before recentering.
            RemoveBuildInfos();
            CreateBuildInfos(value);
            m_scrollView.ResetPosition();
            m_infoGrid.GetComponent<UICenterOnChild>().Recenter();
        }
    }

    void RemoveBuildInfos()
    {
        // The cards are detached from the grid first, then unparented and destroyed. Unparenting
        // takes effect at once, while Destroy is deferred to the end of the frame.
        List<Transform> children = m_infoGrid.GetChildList();
        for (int i = 0; i < children.Count; ++i)
        {
            m_infoGrid.RemoveChild(children[i]);
        }
        for (int i = 0; i < children.Count; ++i)
        {
            children[i].transform.parent = null;
            UnityEngine.Object.Destroy(children[i].gameObject);
        }
        m_buildInfos.Clear();
        m_currentBuildType = OperationObjectBuildType.None;
    }

    void CreateBuildInfos(List<OperationObjectBuildInfo> buildInfos)
    {
        for (int i = 0; i < buildInfos.Count; ++i)
        {
            CreateBuildInfo(buildInfos[i]);
            m_buildInfos.Add(buildInfos[i]);
        }
        // An empty list leaves the type at None, and confirming then reports None.
        if (m_buildInfos.Count > 0)
        {
            m_currentBuildType = buildInfos[0].Type;
        }
    }

    GameObject CreateBuildInfo(OperationObjectBuildInfo buildInfo)
    {
        GameObject infoObj = UnityEngine.Object.Instantiate(m_buildInfoPrefab) as GameObject;
        OperationObjectBuildInfoUI info = infoObj.GetComponent<OperationObjectBuildInfoUI>();
        info.Sprite = buildInfo.Sprite;
        info.FrontName = buildInfo.Name;
        info.BackName = buildInfo.Name;
        info.BackDesc = buildInfo.Desc;
        info.Data = buildInfo.Data;
        m_infoGrid.AddChild(infoObj.transform);
        // The scale is set after AddChild has reparented the card.
        infoObj.transform.localScale = Vector3.one;
        return infoObj;
    }

    void Awake()
    {
        UICenterOnChild onChild = m_infoGrid.GetComponent<UICenterOnChild>();
        AssertUtil.Assert(onChild != null);
        onChild.onCenter += delegate(GameObject centeredObject)
        {
            int currentIndex = m_infoGrid.GetIndex(centeredObject.transform);
            m_currentBuildType = m_buildInfos[currentIndex].Type;
            m_confirmUI.Info = m_buildInfos[currentIndex].Info;
            // The cost is truncated for display, so 149.9 shows as 149.
            m_confirmUI.Money = (int)m_buildInfos[currentIndex].MoneyCost;
            UpdateScrollButtons(currentIndex);
        };
        m_confirmUI.OnConfirm += ConfirmCallback;
        m_confirmUI.OnCancel += CancelCallback;
    }

    void ConfirmCallback()
    {
        if (OnBuild != null)
        {
            OnBuild(GetCurrentBuildType());
        }
    }

    void CancelCallback()
    {
        if (OnBuildCancel != null)
        {
            OnBuildCancel();
        }
    }

    OperationObjectBuildType GetCurrentBuildType()
    {
        return m_currentBuildType;
    }

    /// <summary>
    /// With 3 options, index 0 hides previous and index 2 hides next; with a single option both
    /// buttons are hidden.
    /// </summary>
    void UpdateScrollButtons(int currentIndex)
    {
        m_preBuildButton.gameObject.SetActive(true);
        m_postBuildButton.gameObject.SetActive(true);
        if (currentIndex <= 0)
        {
            m_preBuildButton.gameObject.SetActive(false);
        }
        if (currentIndex >= m_buildInfos.Count - 1)
        {
            m_postBuildButton.gameObject.SetActive(false);
        }
    }
}
