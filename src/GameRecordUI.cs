/*
 * Record screen with three rank buttons and a cancel button. Start copies the records from
 * GameRecordManager into a local buffer, sorts it by OverallScore from highest to lowest, and
 * enables only as many rank buttons as there are records, up to three; a rank click raises
 * OnChooseRecord with that record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏记录UI
/// </summary>
class GameRecordUI : MonoBehaviour
{
    [SerializeField]
    private UIButton m_cancelButton;
    [SerializeField]
    private UIGrid m_grids;
    [SerializeField]
    private GameObject m_recordPrefab;
    [SerializeField]
    private UIButton m_scoreOneButton;
    [SerializeField]
    private UIButton m_scoreTwoButton;
    [SerializeField]
    private UIButton m_scoreThreeButton;

    /// <summary>
    /// Snapshot taken in Start and sorted best first, so index 0 holds the highest score.
    /// </summary>
    private List<GameRecord> m_recordsBuffer = new List<GameRecord>();

    public event Action OnCancel;

    /// <summary>
    /// 选中记录
    /// </summary>
    public event Action<GameRecord> OnChooseRecord;

    void Start()
    {
        m_cancelButton.onClick.Add(new EventDelegate(cancelCallback));
        m_scoreOneButton.onClick.Add(new EventDelegate(ChooseRecord));
        m_scoreTwoButton.onClick.Add(new EventDelegate(ChooseRecord));
        m_scoreThreeButton.onClick.Add(new EventDelegate(ChooseRecord));

        m_recordsBuffer.AddRange(GameRecordManager.Singleton.Records);
        m_recordsBuffer.Sort((GameRecord r1, GameRecord r2) =>
        {
            // Comparing r2 with r1 gives descending order: scores 50, 80, 70 become 80, 70, 50.
            return r2.OverallScore.CompareTo(r1.OverallScore);
        });

        // All three start disabled and are enabled by count, so with two records only the first
        // two buttons can be clicked and each enabled button maps to an index that exists in the
        // buffer.
        m_scoreOneButton.isEnabled = false;
        m_scoreTwoButton.isEnabled = false;
        m_scoreThreeButton.isEnabled = false;
        if (m_recordsBuffer.Count >= 1)
        {
            m_scoreOneButton.isEnabled = true;
        }
        if (m_recordsBuffer.Count >= 2)
        {
            m_scoreTwoButton.isEnabled = true;
        }
        if (m_recordsBuffer.Count >= 3)
        {
            m_scoreThreeButton.isEnabled = true;
        }
        
    }

    /// <summary>
    /// 创建记录
    /// </summary>
    GameObject CreateRecord(GameRecord record)
    {
        GameObject child = GameObject.Instantiate(m_recordPrefab) as GameObject;
        // AddChild parents the entry under the grid; its transform is then reset so the prefab
        // sits at the grid's origin and scale.
        m_grids.AddChild(child.transform);
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = Vector3.one;
        BaseRecordUI baseRecordUI = child.GetComponent<BaseRecordUI>();
        baseRecordUI.Record = record;
        return child;
    }

    void cancelCallback()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
    }

    void OnChoose(BaseRecordUI baseRecordUI)
    {
        if (OnChooseRecord != null)
        {
            OnChooseRecord(baseRecordUI.Record);
        }
    }

    void ChooseRecord()
    {
        // All three rank buttons share this handler, and UIButton.current tells which one was
        // clicked.
        UIButton button = UIButton.current;
        if (button == m_scoreOneButton)
        {
            if (OnChooseRecord != null)
            {
                OnChooseRecord(m_recordsBuffer[0]);
            }
        }
        else if (button == m_scoreTwoButton)
        {
            if (OnChooseRecord != null)
            {
                OnChooseRecord(m_recordsBuffer[1]);
            }
        }
        else if (button == m_scoreThreeButton)
        {
            if (OnChooseRecord != null)
            {
                OnChooseRecord(m_recordsBuffer[2]);
            }
        }
    }
}
