/*
 * Runs a reward popup shown as a wrapped gift that the player opens by dragging a ribbon down.
 * Show resets every animated part, fills labels from popupData, picks the icon, banner and glow
 * for the reward type and places an optional graphic. Update follows touches that begin on
 * pullCollider and feeds them to UpdateRibbon; at 90 percent progress UnwrapGift plays the opening
 * animations and sounds, then swaps in the reward view. Drag progress and didUnwrap are shared by
 * these methods and cleared only by Reset.
 */
using UnityEngine;
using System.Collections;

public class RewardPopup : Popup
{
	public GameObject congratsGO;
	public GameObject rewardGO;
	public UIPanel backgroundGlow;
	public UIPanel pullArrowPanel;
	public Collider pullCollider;
	public Vector2 pullOffset;
	public SpriteRoot rightRibbon;
	public SpriteRoot leftRibbon;
	public SpriteRoot bowCenter;
	public GameObject bowParent;
	public SpriteRoot bow1;
	public SpriteRoot bow2;
	public SpriteRoot horizontalRibbon;
	public SpriteRoot verticalRibbon;
	public GameObject giftbox;
	public Renderer giftboxMesh;
	public SpriteRoot openGlow;
	public SpriteText headerLabel;
	public SpriteText bannerLabel;
	public SpriteText messageLabel;
	public PackedSprite starIcon;
	public PackedSprite medalIcon;
	public AutoSprite bagitIcon;
	public UIPanel glowPanel;
	public SpriteBase glow2;
	public Transform iconSpot;

	// Input vars
	private int hitMask;
	private bool draggingRibbon = false;
	private Vector3 initialRibbonPos;
	private Vector3 prevPos;
	/// <summary>
	/// Net downward drag in screen pixels since the last Reset; upward drags subtract from it.
	/// </summary>
	private float offsetSoFar = 0;
	/// <summary>
	/// Set once the unwrap starts; blocks further ribbon updates and a second UnwrapGift until
	/// Reset clears it.
	/// </summary>
	private bool didUnwrap = false;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// Mask with only the Overlay layer's bit, e.g. layer 8 gives 1 << 8 = 256, so the raycast
		// skips every other layer.
		hitMask = 1 << LayerMask.NameToLayer("Overlay");
		// Rest position read before any drag, used by UpdateRibbon as the start point and by Reset
		// to restore the ribbon.
		initialRibbonPos = rightRibbon.transform.localPosition;
	}

	private void Update()
	{
		// All touches share draggingRibbon and prevPos, so any finger lifting ends the drag, even
		// one begun by another finger.
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				if(IsTouchingPullArea(touch.position))
				{
					draggingRibbon = true;
					prevPos = touch.position;
				}
			}
			else if(touch.phase == TouchPhase.Moved)
			{
				if(draggingRibbon && !didUnwrap)
				{
					UpdateRibbon(touch.position);
				}
			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				draggingRibbon = false;
			}
		}
	}

	private bool IsTouchingPullArea(Vector3 touchPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(touchPos);
		RaycastHit rayHit;
		// Only the nearest Overlay collider within 100 units is tested, so another overlay
		// collider in front of pullCollider blocks the pull.
		if (Physics.Raycast(ray, out rayHit, 100, hitMask))
		{
			if(rayHit.collider == pullCollider)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateRibbon(Vector3 newPos)
	{
		Vector3 posDiff = newPos - prevPos;
		// Screen y grows upward, so negating the change makes a downward drag positive.
		offsetSoFar += posDiff.y * -1.0f;
		// Progress is the drag over |pullOffset.y| × 100 pixels; e.g. pullOffset.y = -2 gives 200,
		// and a 180 pixel drag gives 0.9, enough to unwrap. The Lerp calls clamp progress to 0..1,
		// but offsetSoFar is not clamped, so an upward drag must be made up by extra downward
		// drag.
		float percentage = offsetSoFar / Mathf.Abs(pullOffset.y * 100);
		// At full progress the ribbon sits at pullOffset from rest, the bow is scaled to 0.4 and
		// the box is tilted -8 degrees about z.
		rightRibbon.transform.localPosition = Vector3.Lerp(initialRibbonPos, initialRibbonPos + (Vector3)pullOffset, percentage);
		bowParent.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(0.4f, 0.4f, 0.4f), percentage);
		giftbox.transform.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(new Vector3(0f, 0f, -8f)), percentage);

		prevPos = newPos;

		if(percentage >= 0.9f && !didUnwrap)
		{
			didUnwrap = true;
			StartCoroutine(UnwrapGift());
		}
	}

	/// <summary>
	/// Starts all opening animations at once, with delays up to 0.9 seconds, then yields on
	/// WaitForRealSeconds(0.6f) and shows the reward view while the later animations are still
	/// running.
	/// </summary>
	private IEnumerator UnwrapGift()
	{
		// Rib ribbon up
		EZAnimation.ANIM_MODE toMode = EZAnimation.ANIM_MODE.To;
		AnimatePosition.Do(rightRibbon.gameObject, EZAnimation.ANIM_MODE.FromTo, pullOffset * 2, new EZAnimation.Interpolator(EZAnimation.circOut), 0.5f, 0.0f, null, null);

		// Shove bow down
		AnimateScale.Do(bowParent, EZAnimation.ANIM_MODE.To, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.linear), 0.5f, 0.0f, null, null);

		// Play sfx
		Managers.Audio.PlaySound((AudioClip)ResourceManager.commonBundle.RetrieveAsset("sfx_popup_reward_ribbon"));
		Managers.Audio.PlaySound((AudioClip)ResourceManager.commonBundle.RetrieveAsset("sfx_popup_reward_unwrap"));

		Color fadeColor = new Color(1, 1, 1, 0f);

		// Fade out ribbons
		FadeSprite.Do(rightRibbon, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.0f, null, null);
		FadeSprite.Do(leftRibbon, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.0f, null, null);
		FadeSprite.Do(bowCenter, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.0f, null, null);
		FadeSprite.Do(bow1, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.0f, null, null);
		FadeSprite.Do(bow2, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.0f, null, null);
		FadeSprite.Do(horizontalRibbon, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.0f, null, null);
		FadeSprite.Do(verticalRibbon, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.0f, null, null);

		// Expand giftbox
		AnimateScale.Do(giftbox, toMode, Vector3.one * 4, new EZAnimation.Interpolator(EZAnimation.circOut), 0.5f, 0.2f, null, null);

		// Rotate gift box
		AnimateRotation.Do(giftbox, EZAnimation.ANIM_MODE.By, giftbox.transform.rotation.eulerAngles, giftbox.transform.rotation.eulerAngles + new Vector3(0f, 0f, 40f), new EZAnimation.Interpolator(EZAnimation.linear), 0.5f, 0.2f, null, null);

		// Open glow
		AnimateScale.Do(openGlow.gameObject, toMode, Vector3.one * 28, new EZAnimation.Interpolator(EZAnimation.linear), 0.5f, 0.2f, null, null);
		FadeSprite.Do(openGlow, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.2f, 0.9f, null, null);
		
		// Remove gift box
		FadeMaterial.Do(giftboxMesh .sharedMaterial, toMode, fadeColor, new EZAnimation.Interpolator(EZAnimation.linear), 0.3f, 0.3f, null, null);

		// Background glow
		backgroundGlow.BringIn();

		// Show reward
		yield return StartCoroutine(Managers.instance.WaitForRealSeconds(0.6f));
		Managers.Audio.PlaySoundDelay((AudioClip)ResourceManager.commonBundle.RetrieveAsset("sfx_popup_reward_newContent"), 0.5f);

		congratsGO.SetActive(false);
		rewardGO.SetActive(true);

		// Readjust message text height if got icon
		if(icon != null)
		{
			Renderer[] renderer = icon.GetComponentsInChildren<Renderer>(true);
			if(renderer.Length > 0)
			{
				// The message goes 60% of the way from the top of rightButton to the bottom of the
				// icon's merged renderer bounds; e.g. button top 1 and icon bottom 3 give 1 + 2 ×
				// 0.6 = 2.2, and x and z stay unchanged.
				float bottomY = rightButton.renderer.bounds.max.y;
				Bounds totalBounds = renderer[0].bounds;
				for(int i = 1; i < renderer.Length; i++)
				{
					totalBounds.Encapsulate(renderer[i].bounds);
				}
				float topY = totalBounds.min.y;

				float newMessageY = bottomY + ((topY - bottomY) * 0.6f);
				messageLabel.transform.position = new Vector3(messageLabel.transform.position.x, newMessageY, messageLabel.transform.position.z);
			}
		}

		// sharedMaterial is shared by every renderer that uses it, so the colour FadeMaterial
		// changed is set back to opaque gray here, and again in Show.
		giftboxMesh.sharedMaterial.color = Color.gray;
	}

	/// <summary>
	/// Puts back everything Show and UnwrapGift change: active views, icons, ribbon and box
	/// transforms, sprite colours, glow and drag progress, and destroys the previous graphic.
	/// </summary>
	private void Reset()
	{
		congratsGO.SetActive(true);
		rewardGO.SetActive(false);

		bannerLabel.Hide(false);
		starIcon.Hide(false);
		medalIcon.Hide(false);
		bagitIcon.Hide(false);
		rightRibbon.transform.localPosition = initialRibbonPos;
		bowParent.transform.localScale = Vector3.one;

		giftbox.transform.localScale = Vector3.one;
		giftbox.transform.rotation = Quaternion.identity;

		offsetSoFar = 0f;
		didUnwrap = false;

		rightRibbon.SetColor(Color.white);
		leftRibbon.SetColor(Color.white);
		bowCenter.SetColor(Color.white);
		bow1.SetColor(Color.white);
		bow2.SetColor(Color.white);
		horizontalRibbon.SetColor(Color.white);
		verticalRibbon.SetColor(Color.white);

		openGlow.transform.localScale = Vector3.one;
		openGlow.SetColor(Color.white);
		glow2.gameObject.SetActive(true);
		
		if(icon != null)
			Destroy(icon);

		this.gameObject.SetActive(true);
	}

	public override void Show()
	{
		Reset();

		base.Show();

		headerLabel.Text = popupData.title;
		messageLabel.Text = popupData.message;
		
		// Banner text comes from additionalData, except for None and Purchase rewards, which hide
		// the banner.
		if (popupData.rewardType == RewardType.None || popupData.rewardType == RewardType.Purchase)
		{
			bannerLabel.Hide(true);
		}
		else
		{
			bannerLabel.Text = popupData.additionalData;
		}
		
		// An icon hides unless it matches the type: Stars keeps starIcon, Medals medalIcon,
		// Purchase bagitIcon; any other type shows none.
		if (popupData.rewardType != RewardType.Stars)
		{
			starIcon.Hide(true);
		}
		if (popupData.rewardType != RewardType.Medals)
		{
			medalIcon.Hide(true);
		}
		if (popupData.rewardType != RewardType.Purchase)
		{
			bagitIcon.Hide(true);
		}
		
		// None shows no glow, Purchase pulses glow2 instead of glowPanel, and every other type
		// brings in glowPanel.
		if (popupData.rewardType == RewardType.None)
		{
			glowPanel.gameObject.SetActive(false);
			glow2.gameObject.SetActive(false);
		}
		else if (popupData.rewardType == RewardType.Purchase)
		{
			glowPanel.gameObject.SetActive(false);
			
			var animationScale = AnimateScale.Do(glow2.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one*0.8f, Vector3.one*.7f, new EZAnimation.Interpolator(EZAnimation.quadraticIn), -1f * Random.Range(0.6f, 1f), 0f, null, null);
			animationScale.pingPong = true;
		}
		else
		{
			glow2.gameObject.SetActive(false);
			
			glowPanel.BringIn();
		}
			
		// Check if we have a valid graphic and add it to menu
		if (popupData.graphic != null)
		{
			// Created at iconSpot on the Overlay layer, then parented so the scale and offset set
			// next are relative to iconSpot.
			icon = Instantiate(popupData.graphic, iconSpot.position, Quaternion.identity) as GameObject;
			Util.SetLayerRecursively(icon, "Overlay");
			icon.transform.parent = iconSpot.transform;
			
			icon.transform.localScale = popupData.graphicScale;
			icon.transform.localPosition = Vector3.zero + popupData.graphicOffset;
		}
		
		giftboxMesh.sharedMaterial.color = Color.gray;
		rewardGO.SetActive(false);
		pullArrowPanel.BringIn();
		Managers.Audio.PlaySound((AudioClip)ResourceManager.commonBundle.RetrieveAsset(DEFAULT_AUDIO));
	}
	
	/// <summary>
	/// Static so any MonoBehaviour can call it, with the context running the overlay-hiding
	/// coroutine; a null pack changes nothing, and the pack is stored before SetState so it is in
	/// place when the state changes.
	/// </summary>
	public static void GoToReward(MonoBehaviour oContext, ShiftPack oPack, GameState oTo)
	{
		if(oPack != null)
		{
			oContext.StartCoroutine(Managers.Gui.HidePanelOverlay(0.5f));
			Managers.Game.currentShiftPack = oPack;
			Managers.Game.SetState(oTo);
		}
	}
}
