/*
 * Sets up HOTween in Awake, then kills any existing tweens.
 */
using UnityEngine;
using Holoville.HOTween;

class Init : MonoBehaviour
{
    private void Awake()
    {
        HOTween.Init(true, true, false);
        HOTween.Kill();
    }
}
