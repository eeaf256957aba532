using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using Holoville.HOTween.Core;

public class TestColorTween : MonoBehaviour {

	public SpriteRenderer tent;
	// Use this for initialization
	void Start () {
		// Colour given as 0–255 channels divided by 255; the yoyo fades from the starting colour
		// to this one and back forever.
		HOTween.To(tent, 3f, new TweenParms().Prop("color", new Color(255/255f, 190/255f, 19/255f, 1f)).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
