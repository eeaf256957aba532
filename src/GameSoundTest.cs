/*
 * Logs "awake" and the clip's name, and draws an unlabeled button that spawns a new GameObject
 * carrying another copy of this component.
 */
using UnityEngine;

internal class GameSoundTest : MonoBehaviour 
{
	[SerializeField]
	private AudioClip m_clip;

	void Awake()
	{
		Debug.Log ("awake");
	}

	void Start ()
	{
		if (m_clip != null) {
			Debug.Log (m_clip.name);
		}
	}

	void OnGUI()
	{
		GUILayout.BeginArea (new Rect (0f, 0f, 128, 64));
		if (GUILayout.Button (string.Empty)) {
			GameObject gameObj = new GameObject ("test");
			gameObj.AddComponent<GameSoundTest> ();
			Debug.Log ("create");
		}
		GUILayout.EndArea ();
	}
}
