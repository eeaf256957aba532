using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using Holoville.HOTween.Core;

public class TestPath : MonoBehaviour {

	public Transform people, fly;
	// Use this for initialization
	void Start () {
		// Each transform needs a HOPath component; the path is treated as 3D and followed once
		// over 10 s.
		HOTween.To(people, 10f, new TweenParms().Prop("position", people.GetComponent<HOPath>().MakePlugVector3Path().Is2D(false)));
		HOTween.To(fly, 10f, new TweenParms().Prop("position", fly.GetComponent<HOPath>().MakePlugVector3Path().Is2D(false)));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
