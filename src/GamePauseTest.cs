/*
 * Logs Unity's pause flag each time the application is paused or resumed.
 */
using UnityEngine;

internal class GamePauseTest : MonoBehaviour 
{
	void OnApplicationPause(bool pause)
	{
		Debug.Log (pause);
	}
}
