/*
 * Screen-wide UI effects shared by the screens and popups: fades to and from a colour, the panel
 * and popup overlays, the processing indicator shown during purchases, button press sounds and the
 * placing of the screen-edge anchors.
 */
using System.Collections;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	public void PositionScreenAnchors()
	{
	}

	public IEnumerator FadeIn(float pDuration)
	{
		yield break;
	}

	public IEnumerator FadeOut(float pDuration, Color pColor)
	{
		yield break;
	}

	/// <summary>
	/// Fades the screen to black and calls pDone when the fade ends.
	/// </summary>
	public void FadeToBlack(EZAnimation.CompletionDelegate pDone)
	{
	}

	public void SetPanelOverlay(Color pColor)
	{
	}

	public IEnumerator ShowPanelOverlay(float pDuration, Color pColor)
	{
		yield break;
	}

	public IEnumerator HidePanelOverlay(float pDuration)
	{
		yield break;
	}

	public IEnumerator ShowPopupOverlay(float pDuration, Color pColor)
	{
		yield break;
	}

	public IEnumerator HidePopupOverlay(float pDuration)
	{
		yield break;
	}

	public void ShowProcessing()
	{
	}

	public void HideProcessing()
	{
	}

	public void PlayForwardButtonPress()
	{
	}

	public void PlayBackwardButtonPress()
	{
	}
}
