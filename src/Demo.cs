/*
 * At start, and only while playing, caps the frame rate at the limit value and disables
 * multi-touch input.
 */
using UnityEngine;

internal class Demo : MonoBehaviour
{
    [SerializeField]
    int m_demoTargetFrameRate = 60;
    [SerializeField]
    int m_limitTargetFrameRate = 30;

	void Start ()
    {
        if (Application.isPlaying)
        {
            Application.targetFrameRate = m_limitTargetFrameRate;
            Input.multiTouchEnabled = false;
        }
	}
}
