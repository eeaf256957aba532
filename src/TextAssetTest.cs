/*
 * Logs the name of the TextAsset assigned in the inspector at start.
 */
using UnityEngine;

internal class TextAssetTest : MonoBehaviour 
{
	[SerializeField]
	private TextAsset m_textAsset;

	void Start () 
	{
		Debug.Log (m_textAsset.name);
	}
}
