/*
 * Draws buttons that select, unselect or change the state of an OperationObject.
 */
using UnityEngine;

internal class OperationObjectTest : MonoBehaviour 
{
	[SerializeField]
	private OperationObject m_testObject;
	private int m_stateCount = 0;

	void OnGUI()
	{
		GUILayout.BeginArea (new Rect (0f, 0f, 64f, 64f));
		if (GUILayout.Button ("Select")) {
			m_testObject.Selected = true;
		} else if (GUILayout.Button ("Unselect")) {
			m_testObject.Selected = false;
		} else if (GUILayout.Button ("StateChange")) {
			var data = m_testObject.Data;
			// The counter is incremented before the modulo, so the states cycle 1, 2, 3, 4, 5, 0;
			// the edited data is written back through the Data setter.
			data.State = (OperationObjectState)(++m_stateCount % 6);
			data.LeftRoundCount = Random.Range (1, 16);
			m_testObject.Data = data;
		}
		GUILayout.EndArea ();
	}
}
