/*
 * Demo animation. One sequence moves the transform 2 units left over 3 s, turns it 180° about y,
 * moves it back right and turns again, with 1 s pauses between steps, 10 s in all. The relative
 * flag makes each step add to the current position or rotation.
 */
using UnityEngine;
using Holoville.HOTween;

public class TestSequence : MonoBehaviour {

    public Transform cedan;
    public SpriteRenderer cedanSprite;
    void Start () {
        Sequence mySequence = new Sequence(new SequenceParms());
        Sequence spriteSequence = new Sequence(new SequenceParms());
        mySequence.Append(HOTween.To(cedan, 3f, new TweenParms().Prop("position", new Vector3(-2f, 0, 0), true).Ease(EaseType.Linear)));
        mySequence.AppendInterval(1f);
        mySequence.Append(HOTween.To(cedan, 0.5f, new TweenParms().Prop("rotation", new Vector3(0, 180f, 0), true)));
        mySequence.AppendInterval(1f);
        mySequence.Append(HOTween.To(cedan, 3f, new TweenParms().Prop("position", new Vector3(2f, 0, 0), true).Ease(EaseType.Linear)));
        mySequence.AppendInterval(1f);
        mySequence.Append(HOTween.To(cedan, 0.5f, new TweenParms().Prop("rotation", new Vector3(0, 180f, 0), true)));
        mySequence.AppendInterval(1f);

        mySequence.Play();

        // The 7 s delay plus the 3 s fade ends together with the 10 s movement sequence, leaving
        // the sprite fully transparent.
        spriteSequence.AppendInterval(7f);
        spriteSequence.Append(HOTween.To(cedanSprite, 3f, new TweenParms().Prop("color", new Color(1, 1, 1, 0f))));
        spriteSequence.Play();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
