/*
 * Screen-wide UI effects shared by the screens and popups: fades to and from a colour, the panel
 * and popup overlays, the processing indicator shown during purchases, button press sounds and the
 * placing of the screen-edge anchors. It lives on its prefab (Settings.Gameplay.guiManagerPrefab)
 * with the sprites it fades and the anchors the screens look up by name.
 */
using System.Collections;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Full-screen sprites: the fade in front of everything, the overlays behind panels and popups.
	/// </summary>
	public SpriteRoot fadeSprite;
	public SpriteRoot panelOverlay;
	public SpriteRoot popupOverlay;
	public GameObject processingIndicator;

	/// <summary>
	/// Screen-edge anchors, found by name by the screens (Bottom_Left, Bottom_Right,
	/// Bottom_Left_Slot1, Bottom_Right_Slot1); the slots sit one button width inside the corners.
	/// </summary>
	public Transform bottomLeft;
	public Transform bottomRight;
	public Transform bottomLeftSlot1;
	public Transform bottomRightSlot1;
	public float slotInset = 1.5f;

	public AudioClip forwardButtonSound;
	public AudioClip backwardButtonSound;

	/// <summary>
	/// Puts the anchors at the bottom corners of the main camera's view.
	/// </summary>
	public void PositionScreenAnchors()
	{
		Camera cam = Camera.main;
		Vector3 left = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 right = cam.ViewportToWorldPoint(new Vector3(1f, 0f, 0f));
		left.z = right.z = bottomLeft.position.z;
		bottomLeft.position = left;
		bottomRight.position = right;
		bottomLeftSlot1.position = left + Vector3.right * slotInset;
		bottomRightSlot1.position = right + Vector3.left * slotInset;
	}

	/// <summary>
	/// Clears the fade; the coroutine ends with the fade.
	/// </summary>
	public IEnumerator FadeIn(float pDuration)
	{
		Color clear = fadeSprite.Color;
		clear.a = 0f;
		yield return StartCoroutine(Fade(fadeSprite, clear, pDuration));
		fadeSprite.Hide(true);
	}

	public IEnumerator FadeOut(float pDuration, Color pColor)
	{
		yield return StartCoroutine(Fade(fadeSprite, pColor, pDuration));
	}

	/// <summary>
	/// Fades the screen to black and calls pDone when the fade ends.
	/// </summary>
	public void FadeToBlack(EZAnimation.CompletionDelegate pDone)
	{
		fadeSprite.Hide(false);
		FadeSprite.Do(fadeSprite, EZAnimation.ANIM_MODE.To, Color.black, EZAnimation.linear, 0.5f, 0f, null, pDone);
	}

	public void SetPanelOverlay(Color pColor)
	{
		panelOverlay.Hide(pColor.a <= 0f);
		panelOverlay.SetColor(pColor);
	}

	public IEnumerator ShowPanelOverlay(float pDuration, Color pColor)
	{
		yield return StartCoroutine(Fade(panelOverlay, pColor, pDuration));
	}

	public IEnumerator HidePanelOverlay(float pDuration)
	{
		yield return StartCoroutine(Fade(panelOverlay, new Color(0f, 0f, 0f, 0f), pDuration));
		panelOverlay.Hide(true);
	}

	public IEnumerator ShowPopupOverlay(float pDuration, Color pColor)
	{
		yield return StartCoroutine(Fade(popupOverlay, pColor, pDuration));
	}

	public IEnumerator HidePopupOverlay(float pDuration)
	{
		yield return StartCoroutine(Fade(popupOverlay, new Color(0f, 0f, 0f, 0f), pDuration));
		popupOverlay.Hide(true);
	}

	/// <summary>
	/// Shows the sprite and tweens its colour; the coroutine ends with the tween.
	/// </summary>
	IEnumerator Fade(SpriteRoot pSprite, Color pColor, float pDuration)
	{
		pSprite.Hide(false);
		bool done = false;
		FadeSprite.Do(pSprite, EZAnimation.ANIM_MODE.To, pColor, EZAnimation.linear, pDuration, 0f, null, delegate(EZAnimation anim) {
			done = true;
		});
		while (!done)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Shown while a purchase is processed.
	/// </summary>
	public void ShowProcessing()
	{
		processingIndicator.SetActive(true);
	}

	public void HideProcessing()
	{
		processingIndicator.SetActive(false);
	}

	public void PlayForwardButtonPress()
	{
		Managers.Audio.PlaySound(forwardButtonSound);
	}

	public void PlayBackwardButtonPress()
	{
		Managers.Audio.PlaySound(backwardButtonSound);
	}
}
