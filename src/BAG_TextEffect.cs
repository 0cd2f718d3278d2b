/*
 * Animates a piece of floating text in a VFX prefab with the effect chosen in effectToPlay. The
 * text stays hidden (scale zero) for the delay, plays its effect at the given scale and fades out
 * over the last part of the duration. PopInTranslate pops the text in and drifts it along the
 * move direction; RotateScaleIn spins it in and leaves it where it is.
 */
using UnityEngine;

public class BAG_TextEffect : MonoBehaviour
{
	public TextEffect effectToPlay;
	/// <summary>
	/// How far PopInTranslate moves the text along its direction over the duration.
	/// </summary>
	public float moveDistance = 2.0f;
	
	public void PlaySelectedEffect(string text, Vector3 position, Vector3 moveDirection, float delay, float scale, float duration, bool destroyWhenDone, SpriteText.Anchor_Pos anchor)
	{
		SpriteText label = GetComponentInChildren<SpriteText>();
		if (label != null) {
			label.Text = text;
			label.SetAnchor(anchor);
		}
		transform.position = position;
		transform.localScale = Vector3.zero;
		
		switch (effectToPlay) {
			case TextEffect.PopInTranslate:
				AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one * scale, EZAnimation.backOut, duration * 0.25f, delay);
				AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.By, moveDirection.normalized * moveDistance, EZAnimation.quadraticOut, duration, delay);
				break;
			case TextEffect.RotateScaleIn:
				AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one * scale, EZAnimation.spring, duration * 0.4f, delay);
				AnimateRotation.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0.0f, 0.0f, -180.0f), Vector3.zero, EZAnimation.quadraticOut, duration * 0.4f, delay);
				break;
		}
		
		if (label != null) {
			Color faded = label.Color;
			faded.a = 0.0f;
			FadeText.Do(label, EZAnimation.ANIM_MODE.To, faded, EZAnimation.linear, duration * 0.3f, delay + duration * 0.7f);
		}
		if (destroyWhenDone) {
			Destroy(gameObject, delay + duration);
		}
	}
}
