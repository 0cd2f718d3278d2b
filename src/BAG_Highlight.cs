/*
 * Plays two expanding, fading rings: each circle scales from 0 to 1.75 while fading from white to
 * transparent, and circle2 starts one second after circle1. Awake zeroes both scales so nothing
 * shows before Start sets up the animations.
 */
using UnityEngine;

public class BAG_Highlight : MonoBehaviour
{
	public PackedSprite circle1;
	public PackedSprite circle2;

	// Use this for initialization
	void Awake ()
	{
		circle1.transform.localScale = Vector3.zero;
		circle2.transform.localScale = Vector3.zero;
	}
	
	void Start ()
	{
		AnimateScale circle1Scale = AnimateScale.Do( circle1.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one*1.75f, EZAnimation.circOut, -2.0f );
		circle1Scale.UpdateWhenPaused = false;
		circle1Scale.pingPong = false;

		FadeSprite circle1Fade = FadeSprite.Do( circle1, EZAnimation.ANIM_MODE.FromTo, Color.white, new Color(1, 1, 1, 0), EZAnimation.circInOut, -2.0f );
		circle1Fade.UpdateWhenPaused = false;
		circle1Fade.pingPong = false;

		AnimateScale circle2Scale = AnimateScale.Do( circle2.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one*1.75f, EZAnimation.circOut, -2.0f, 1.0f );
		circle2Scale.UpdateWhenPaused = false;
		circle2Scale.pingPong = false;
		circle2Scale.repeatDelay = false;

		FadeSprite circle2Fade = FadeSprite.Do( circle2, EZAnimation.ANIM_MODE.FromTo, Color.white, new Color(1, 1, 1, 0), EZAnimation.circInOut, -2.0f, 1.0f );
		circle2Fade.UpdateWhenPaused = false;
		circle2Fade.pingPong = false;
		circle2Fade.repeatDelay = false;
	}
}
