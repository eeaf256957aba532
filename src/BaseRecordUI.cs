/*
 * Shows one GameRecord's player name and overall score in two labels, and raises OnChoose with
 * itself when its button is clicked.
 */
using UnityEngine;

internal class BaseRecordUI : MonoBehaviour 
{
	public event System.Action<BaseRecordUI> OnChoose;

	[SerializeField]
	private UIButton m_chooseButton;
	[SerializeField]
	private UILabel m_playerName;
	[SerializeField]
	private UILabel m_gameScore;

	private GameRecord m_record;

	public GameRecord Record
	{
		get
		{
			return m_record;
		}
		set
		{
            // The labels are refreshed only when Record is assigned, so later changes inside the
            // same record object do not show until it is set again.
            m_record = value;
            m_playerName.text = m_record.Player;
            m_gameScore.text = m_record.OverallScore.ToString();
		}
	}

	void Start () 
	{
		m_chooseButton.onClick.Add(new EventDelegate(ChooseCallback));
	}

	void ChooseCallback()
	{
        if (OnChoose != null)
		{
            OnChoose(this);
		}
	}
}
