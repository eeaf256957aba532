/*
 * Logs the label's encoding flag and shows the inspector text, turning typed backslash-n pairs
 * into real line breaks.
 */
using UnityEngine;

internal class NGUITest : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_testLabel;

	[SerializeField]
	private string m_testInfo;

	void Start () 
	{
		Debug.Log (m_testLabel.supportEncoding);

		m_testInfo = m_testInfo.Replace ("\\n", "\n");
		m_testLabel.text = m_testInfo;
	}
}
