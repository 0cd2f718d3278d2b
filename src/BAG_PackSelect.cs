/*
 * Runs the pack selection screen by filling a scroll list with one item per shift pack, an
 * optional upsell item at position 1 and a trailing coming-soon item, and mirroring the items that
 * carry a PackSelectIcon in packSelectIcons. Enter and Exit are coroutines run on state changes:
 * Enter refreshes icons, snaps the list to the current pack and sets up the leaderboard button,
 * and Exit animates out and dismisses the panels. Snapping updates lastSnappedContainer, which the
 * tap and leaderboard handlers read, so only the centred item reacts. Taps are routed by build
 * variant to play, popup or store paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BAG_PackSelect : MonoBehaviour
{
	public UIScrollList packSelectScrollList;
	public SpriteText headerLabel;
	public UIPanel backButtonPanel;
	public UIButton backButton;
	
	public UIPanel leaderboardsPanel;
	public UIButton leaderboardsButton;
	
	public UIPanel starPanel;
	public SpriteText starLabel;
	
	public UIPanel medalPanel;
	public SpriteText medalLabel;
	
	public UIPanelManager frontendPanelManager;
	public GameObject comingSoonPackPrefab;
	public GameObject liteUpsellPackPrefab;
	public GameObject adFreeUpsellPackPrefab;
	public GameObject padlockPrefab;
	public GameObject iapPadlockPrefab;
	public GameObject percentagePrefab;
	public GameObject highScorePrefab;
	
	
	/// <summary>
	/// Parallel to the scroll list items, so an index here is used as a list index in
	/// PositionListAtPack and in the upsell check at position 1.
	/// </summary>
	private List<PackSelectIcon> packSelectIcons;
	/// <summary>
	/// The item the list last settled on; taps on any other item are ignored, and the leaderboards
	/// button acts on this item's pack.
	/// </summary>
	private UIListItemContainer lastSnappedContainer;
	private AudioClip listSwipeSound;
	/// <summary>
	/// Non-null only while the upsell item is in the list; RefreshPackIcons clears it when it
	/// removes that item.
	/// </summary>
	private UIListItemContainer upsellContainer;
	
	/// <summary>
	/// Set once a playable pack is chosen so further taps do nothing until Enter clears it again.
	/// </summary>
	private bool listItemTapped = false;
	
	/// <summary>
	/// Tracks the leaderboards panel state so Show and Hide only run their transition when the
	/// state actually changes.
	/// </summary>
	private bool leaderboardsButtonVisible = true;
	
	
	// Use this for initialization
	void Start()
	{
		// Enter, Exit and every delegate read packSelectIcons, so the list is built here before
		// anything else uses it.
		CreatePackIcons();
		
		backButton.SetInputDelegate(BackButtonDelegate);
		leaderboardsButton.SetInputDelegate(LeaderboardsButtonDelegate);
		
		PositionUIForScreenWidth();
		// The ad offset is applied once here, on top of the screen-width layout, only if a banner
		// is already showing.
		if (AdvertManager.IsDisplayingBanner())
		{
			PositionUIForAds();
		}
		
		// Loaded once and played by ListItemSnappedDelegate on each user snap.
		listSwipeSound = (AudioClip)ResourceManager.commonBundle.RetrieveAsset("sfx_packs_swipe");
	}
	
	
	public IEnumerator Enter(GameState fromState)
	{		
		frontendPanelManager.BringInImmediate(3);
		
		// Both known entry states get the same one-second fade; entering from any other state gets
		// no fade here.
		if (fromState == GameState.MAIN_MENU)
		{
			StartCoroutine(Managers.Gui.FadeIn(1.0f));
		}
		else if (fromState == GameState.SHIFT_SELECT)
		{
			StartCoroutine(Managers.Gui.FadeIn(1.0f));
		}
		
		if (fromState == GameState.MAIN_MENU)
		{
			SocialGamingManager.TryAuthenticatePlayer();
		}
		
		// Runs before positioning because it may remove the upsell item, which shifts every later
		// index down by one.
		RefreshPackIcons();
		
		backButtonPanel.BringIn();
		
		// Falls back to index 0 when there is no current pack or it is not in the list.
		PositionListAtPack(Managers.Game.currentShiftPack);
		
		if (SocialGamingManager.Leaderboards_Available() && IsPackInList(Managers.Game.currentShiftPack) && SocialGamingManager.Leaderboards_LeaderboardIDFromPack(Managers.Game.currentShiftPack) != string.Empty)
		{
			// The flag is forced false so that ShowLeaderboardButton passes its guard and brings
			// the panel in, even if the flag was left true from a previous visit.
			leaderboardsButtonVisible = false;
			ShowLeaderboardButton();
		}
		else
		{
			leaderboardsButtonVisible = false;
			// Scaling to zero hides the panel at once with no transition; with the flag false, a
			// later snap to a pack with a leaderboard can still bring it in.
			leaderboardsPanel.transform.localScale = Vector3.zero;
		}
		
		// Animate in pack art and stuff
		for (int i = 0; i < packSelectIcons.Count; i++)
		{
			packSelectIcons[i].AnimateIn();
		}
		
		starLabel.Text = string.Format("{0}", Managers.Profile.GetTotalStarsEarned());
		medalLabel.Text = string.Format("{0}", Managers.Profile.GetTotalMedalsEarned());
		
		// Setup analytics callbacks
		AnalyticsManager.State_Set(AnalyticsManager.AnalyticsState.AisleSelect);
		
		// Android OS button callbacks
		DeviceManager.Android_Buttons_Set(
			delegate()
		{
			// The Android back button goes straight to the main menu without the inputActive check
			// that BackButtonDelegate uses.
			GoTo_MainMenu();
		}, null, null);
		
		// Reset input state
		listItemTapped = false;
		// BackButtonDelegate clears inputActive on use, so it is switched back on for each visit.
		Managers.Game.inputActive = true;
		
		// Do the banner
		AdvertManager.Banner_Show(AdvertManager.BannerAdType.CenterBottom);
		
		// Game Unlock prompt
		if (fromState == GameState.MAIN_MENU)
		{
			if (BuildSettings.BuildVariant == HVBuildVariant.GameUnlock)
			{
				if (!Managers.Profile.IAP_GameUnlock_Unlocked_Get())
				{
					int launchCount = Managers.Profile.Analytics_LaunchCount();
					// Shows on odd launch counts only, at most once while popupIAPPackSelectShown
					// stays false; for example, counts 1 and 3 show it, while 0 and 2 do not.
					if (!PopupManager.popupIAPPackSelectShown && launchCount > 0 && (launchCount % 2) == 1)
					{
						// The coroutine waits 0.7 seconds before the popup, so the rest of Enter
						// has already run.
						yield return new WaitForSeconds(0.7f);
						PopupManager.popupIAPPackSelectShown = true;
						PopupCatalog.Popup_IAP_Upsell();
					}
				}
			}
		}
		
		yield break;
	}
	
	
	public IEnumerator Exit(GameState toState)
	{
		backButtonPanel.Dismiss();
		
		// The leaderboards button is hidden only when a player is signed in; otherwise it is left
		// as it is.
		if (SocialGamingManager.IsPlayerAuthenticated())
		{
			HideLeaderboardButton();
		}
		
		if (toState == GameState.GAMEPLAY)
		{
			// The banner stays up for every destination except gameplay.
			AdvertManager.Banner_Hide();
		}
		
		// Animate out pack art and stuff
		for (int i = 0; i < packSelectIcons.Count; i++)
		{
			packSelectIcons[i].AnimateOut();
		}
		
		// Clear the current pack if we're the lite build going to the main menu
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite && toState == GameState.MAIN_MENU)
		{
			// With no current pack, the next Enter positions the list at index 0.
			Managers.Game.currentShiftPack = null;
        }
		
		if (toState == GameState.SHIFT_SELECT)
		{
			// Either branch holds Exit for the outgoing animations before the immediate dismiss
			// below.
			yield return StartCoroutine(Managers.Gui.FadeOut(0.5f, Color.black));
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		frontendPanelManager.DismissImmediate();
		
		yield break;
	}
	
	
	
// =====================================================================================================================
	#region Pack icons...
	
	void CreatePackIcons()
	{
		packSelectIcons = new List<PackSelectIcon>();
		
		if (Managers.Game.shiftPacks == null)
		{
			// Pack data is loaded lazily the first time the screen is built.
			Managers.Game.LoadShiftPackData();
		}
		
		for (int i = 0; i < Managers.Game.shiftPacks.Length; i++)
		{
			// Each pack item is appended in shiftPacks order; only items that have a
			// PackSelectIcon are added to packSelectIcons.
			UIListItemContainer container = (UIListItemContainer)packSelectScrollList.CreateItem(Managers.Game.shiftPacks[i].packIconPrefab);
			PackSelectIcon packSelectIcon = container.GetComponent<PackSelectIcon>();
			if (packSelectIcon != null)
			{
				packSelectIcon.SetPack(Managers.Game.shiftPacks[i]);
				packSelectIcon.tapButton = container.GetComponentInChildren<UIButton3D>();
				packSelectIcon.tapButton.SetInputDelegate(ListItemInputDelegate);
				packSelectIcon.listContainer = container;
				packSelectIcon.packSelect = this;
				
				packSelectIcons.Add(packSelectIcon);
			}
		}
		
		// The upsell item is added only for Lite without the game unlock, or for AdUnlock without
		// ad-free.
		if ((BuildSettings.BuildVariant == HVBuildVariant.Lite && !Managers.Profile.IAP_GameUnlock_Unlocked_Get()) || (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && !Managers.Profile.IAP_AdFree_Get()))
		{
			// Insert fake pack for lite to IAP upsell
			UIListItemContainer itemUpsell = null;
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite)
			{
				// Inserting at list position 1 is matched by the Insert(1) below, so the icon list
				// and the scroll list keep the same order.
				itemUpsell = (UIListItemContainer)packSelectScrollList.CreateItem(liteUpsellPackPrefab, 1);
			}
			else if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
			{
				itemUpsell = (UIListItemContainer)packSelectScrollList.CreateItem(adFreeUpsellPackPrefab, 1);
			}
			upsellContainer = itemUpsell;
			PackSelectIcon upsellPackSelectIcon = itemUpsell.GetComponent<PackSelectIcon>();
			if (upsellPackSelectIcon != null)
			{
				upsellPackSelectIcon.tapButton = itemUpsell.GetComponentInChildren<UIButton3D>();
				upsellPackSelectIcon.tapButton.SetInputDelegate(ListItemInputDelegate);
				upsellPackSelectIcon.listContainer = itemUpsell;
				upsellPackSelectIcon.packSelect = this;
				
				packSelectIcons.Insert(1, upsellPackSelectIcon);
			}
		}
		
		// The coming-soon item is appended last and never gets a pack through SetPack; the Lite
		// handler treats a tapped item without a pack as the coming-soon or upsell item.
		UIListItemContainer item = (UIListItemContainer)packSelectScrollList.CreateItem(comingSoonPackPrefab);
		PackSelectIcon comingSoonPackSelectIcon = item.GetComponent<PackSelectIcon>();
		if (comingSoonPackSelectIcon != null)
		{
			comingSoonPackSelectIcon.tapButton = item.GetComponentInChildren<UIButton3D>();
			comingSoonPackSelectIcon.tapButton.SetInputDelegate(ListItemInputDelegate);
			comingSoonPackSelectIcon.listContainer = item;
			comingSoonPackSelectIcon.packSelect = this;
			
			packSelectIcons.Add(comingSoonPackSelectIcon);
		}
	}
	
	
	void RefreshPackIcons()
	{
		for (int i = 0; i < packSelectIcons.Count; i++)
		{
			packSelectIcons[i].RefreshFromPackState();
		}
		
		// Hide special IAP pack
		if (upsellContainer != null && BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && Managers.Profile.IAP_AdFree_Get())
		{
			// RemoveAt(1) depends on the upsell icon having been inserted at index 1 in
			// CreatePackIcons.
			packSelectScrollList.RemoveItem(upsellContainer, true);
			packSelectIcons.RemoveAt(1);
			upsellContainer = null;
		}
	}
	
	
	/// <summary>
	/// Returns false for a null pack; otherwise it scans every icon for a reference match.
	/// </summary>
	bool IsPackInList(ShiftPack pack)
	{
		bool value = false;
		if (pack != null)
		{
			for (int i = 0; i < packSelectIcons.Count; i++)
			{
				if(packSelectIcons[i].GetPack() == pack)
				{
					value = true;
				}
			}
		}
		return value;
	}
	
	#endregion
// =====================================================================================================================
	
	
	
	
	

// =====================================================================================================================
	#region Item snapping...
	
	void PositionListAtPack(ShiftPack pack)
	{
		// If the pack appears more than once, the last match wins; a null or unknown pack leaves
		// index 0.
		int goToIndex = 0;
		if (pack != null)
		{
			for (int i = 0; i < packSelectIcons.Count; i++)
			{
				if(packSelectIcons[i].GetPack() == pack)
				{
					goToIndex = i;
				}
			}
		}
		
		// The snap delegate is detached during this jump so that it is not handled as a user swipe
		// with sound, analytics and leaderboard toggling; lastSnappedContainer is set directly
		// instead.
		packSelectScrollList.RemoveItemSnappedDelegate(ListItemSnappedDelegate);
		packSelectScrollList.ScrollToItem(goToIndex, 0.0f);
		packSelectScrollList.SetSelectedItem(goToIndex);
		lastSnappedContainer = (UIListItemContainer)packSelectScrollList.SelectedItem;
		packSelectScrollList.AddItemSnappedDelegate(ListItemSnappedDelegate);
	}
	
	#endregion
// =====================================================================================================================
	
	


// =====================================================================================================================
	#region Tap positioning and inertia...
	
	void PositionUIForScreenWidth()
	{
		//use corners for buttons starting positioning
		EZScreenPlacement placementLeftBottom = GameObject.Find("Bottom_Left").GetComponent<EZScreenPlacement>();
		// The back and star panels take the left marker's x and the leaderboard and medal panels
		// take the right marker's x; each panel keeps its own y and z.
		EZScreenPlacement placementRightBottom = GameObject.Find("Bottom_Right").GetComponent<EZScreenPlacement>();
		
		// The corner placements are updated for the camera before their slot markers are read.
		placementLeftBottom.SetCamera();
		placementRightBottom.SetCamera();
		
		Vector3 leftLimit = GameObject.Find("Bottom_Left_Slot1").transform.position;
		Vector3 rightLimit = GameObject.Find("Bottom_Right_Slot1").transform.position;
		
		Vector3 newPos = new Vector3();
		Vector3 oldPos;
		
		
		//BACK
		oldPos = backButtonPanel.transform.localPosition;
		newPos = new Vector3( leftLimit.x, oldPos.y, oldPos.z );
		backButtonPanel.transform.localPosition = newPos;
		
		
		//LEADERBOARDS
		oldPos = leaderboardsPanel.transform.localPosition;
		newPos = new Vector3( rightLimit.x, oldPos.y, oldPos.z );
		leaderboardsPanel.transform.localPosition = newPos;
		
		
		//STARS
		oldPos = starPanel.transform.localPosition;
		newPos = new Vector3( leftLimit.x, oldPos.y, oldPos.z );
		starPanel.transform.localPosition = newPos;
		
		
		//MEDALS
		oldPos = medalPanel.transform.localPosition;
		newPos = new Vector3( rightLimit.x, oldPos.y, oldPos.z );
		medalPanel.transform.localPosition = newPos;
	}
	
	
	/// <summary>
	/// Relative world-space moves: the header and list rise by a fifth of the ad height and the two
	/// buttons by the full height, so calling this twice would shift them twice.
	/// </summary>
	void PositionUIForAds()
	{
		// Header
		headerLabel.transform.Translate(0f, AdvertManager.adHeight * 0.2f, 0f, Space.World);
		
		// Pack list
		packSelectScrollList.transform.Translate(0f, AdvertManager.adHeight * 0.2f, 0f, Space.World);
		
		// Back button
		backButtonPanel.transform.Translate(0f, AdvertManager.adHeight, 0f, Space.World);
		
		// Leaderboards button
		leaderboardsPanel.transform.Translate(0f, AdvertManager.adHeight, 0f, Space.World);
	}
	
	
	void ShowLeaderboardButton()
	{
		if (!leaderboardsButtonVisible)
		{
			// The dismiss transition is stopped first so it cannot keep running against the
			// bring-in.
			EZTransition bringInTransition = leaderboardsPanel.GetTransition(UIPanelManager.SHOW_MODE.DismissForward);
			bringInTransition.StopSafe();
			leaderboardsPanel.BringIn();
			leaderboardsButtonVisible = true;
		}
	}
	
	
	void HideLeaderboardButton()
	{
		if (leaderboardsButtonVisible)
		{
			// Mirrors ShowLeaderboardButton by stopping the bring-in transition before dismissing.
			EZTransition dismissTransition = leaderboardsPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward);
			dismissTransition.StopSafe();
			leaderboardsPanel.Dismiss();
			leaderboardsButtonVisible = false;
		}
	}
	
	#endregion
// =====================================================================================================================
	
	
	
	

// =====================================================================================================================
    #region Delegates...
	
	public void ListItemInputDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Pan gesture check
			Vector3 toPanPos = ptr.origPos - ptr.devicePos;
			// Rejects a tap whose horizontal drift exceeds 50 units, treating it as a pan; for
			// example, origPos.x 300 and devicePos.x 240 give 60, so the tap is dropped.
			if (Mathf.Abs(toPanPos.x) > 50f)
			{
				Util.Log("PackScrollList: Aborting tap - too much movement.");
				return;
			}
			
			// Find pack select icon
			UIButton3D button = (UIButton3D)ptr.targetObj;
			PackSelectIcon packSelectIcon = null;
			int selectedPackIndex = -1;
			// The icon's index is kept because AdUnlock uses index 1 to recognise the upsell item.
			for (int i = 0; i < packSelectIcons.Count; i++)
			{
				if (packSelectIcons[i].tapButton == button)
				{
					packSelectIcon = packSelectIcons[i];
					selectedPackIndex = i;
					break;
				}
			}
			
			if (packSelectIcon == null)
			{
				return;
			}
			
			// Check if its the active pack icon, not just any pack icon along for the ride!
			if (packSelectIcon.listContainer != lastSnappedContainer)
			{
				return;
			}
			
			// Abort if we've got a list item already tapped
			if (!listItemTapped)
			{				
				// An unlocked pack is playable in every build variant; only locked or pack-less
				// items take the variant-specific paths.
				if (packSelectIcon.GetPack() != null && packSelectIcon.GetPack().IsUnlocked())
				{
					// Basic unlocked pack
					ListItemInputDelegate_Unlocked(packSelectIcon.GetPack());
				}
				else if (BuildSettings.BuildVariant == HVBuildVariant.GameUnlock)
				{
					// Game unlock stuff
					if (!Managers.Profile.IAP_GameUnlock_Unlocked_Get())
					{
						ListItemInputDelegate_GameUnlock(packSelectIcon.GetPack());
					}
					else
					{
						ListItemInputDelegate_PackUnlock(packSelectIcon.GetPack());
					}
				}
				else if (BuildSettings.BuildVariant == HVBuildVariant.Lite)
				{
					// Lite stuff
					if (!Managers.Profile.IAP_GameUnlock_Unlocked_Get())
					{
						ListItemInputDelegate_Lite(packSelectIcon.GetPack(), selectedPackIndex);
					}
					else
					{
						ListItemInputDelegate_PackUnlock(packSelectIcon.GetPack());
					}
				}
				else if (BuildSettings.BuildVariant == HVBuildVariant.PackUnlock)
				{
					// Dynamic pack unlocking, remove unlock sales for this build
					ListItemInputDelegate_PackUnlock(packSelectIcon.GetPack());
				}
				else if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
				{
					// Ad free version here, don't show unlock IAPs, just do basic star/medal popups
					if (selectedPackIndex == 1 && upsellContainer != null)
					{
						// Ad unlock link
						LiteManager.LinkToAdFree((bool success) =>
						{
							if (success)
							{
								// After a successful purchase, the refresh removes the upsell item
								// from the list.
								RefreshPackIcons();
							}
						});
					}
					else
					{
						ListItemInputDelegate_PackUnlock(packSelectIcon.GetPack());
					}
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Starts the chosen pack from its first shift, loading it directly when it has one shift and
	/// otherwise moving to shift selection.
	/// </summary>
	void ListItemInputDelegate_Unlocked(ShiftPack pSelectedPack)
	{
		// Do sound/transition/animation
		Managers.Gui.PlayForwardButtonPress();
		
		// Setup game for selected pack
		Managers.Game.currentShiftPack = pSelectedPack;
		Managers.Game.currentShiftPack.currentShiftIndex = 0;

		// Setup flurry events
		AnalyticsManager.LevelPackEvent_Set(Managers.Game.currentShiftPack.packName);
		
		// Do transitions
		listItemTapped = true;
		
		if (Managers.Game.currentShiftPack.shifts.Count == 1)
		{
			Managers.Game.LoadShift(0);
		}
		else
		{
			Managers.Game.SetState(GameState.SHIFT_SELECT);
		}
	}
	
	
	/// <summary>
	/// Pack-less items and pack IDs not listed here do nothing, since this method checks the
	/// IAP-only flag and only two pack IDs.
	/// </summary>
	void ListItemInputDelegate_GameUnlock(ShiftPack pSelectedPack)
	{
		if (pSelectedPack == null)
		{
			return;
		}
		
		// Can be zero or negative when enough stars are already earned; for example, needing 30
		// with 12 earned gives 18.
		int starsRequired = pSelectedPack.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
		if (pSelectedPack.iapOnly)
		{
			// IAP unlock for this specific pack
			PopupCatalog.Popup_IAP_Upsell();
		}
		else if (pSelectedPack.id == (int)ShiftPackID.Rampage)
		{
			PopupCatalog.Popup_IAP_RampageLocked(starsRequired);
		}
		else if (pSelectedPack.id == (int)ShiftPackID.Puzzle)
		{
			PopupCatalog.Popup_IAP_PuzzleLocked(starsRequired);
		}
	}
	
	
	/// <summary>
	/// Stars or medals are passed depending on the pack, and IDs not in the switch show no popup.
	/// </summary>
	void ListItemInputDelegate_PackUnlock(ShiftPack pSelectedPack)
	{
		if (pSelectedPack == null)
		{
			return;
		}
		
		int starsRequired = pSelectedPack.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
		// For example, 10 medals needed with 4 earned gives 6.
		int medalsRequired = pSelectedPack.medalsToUnlock - Managers.Profile.GetTotalMedalsEarned();
		switch (pSelectedPack.id)
		{
		case (int)ShiftPackID.Rampage:
			PopupCatalog.Popup_PackUnlock_RampageLocked(starsRequired);
			break;
		case (int)ShiftPackID.Puzzle:
			PopupCatalog.Popup_PackUnlock_PuzzleLocked(starsRequired);
			break;
		case (int)ShiftPackID.BiggestBagger:
			PopupCatalog.Popup_PackUnlock_UltimateBaggerLocked(medalsRequired);
			break;
		case (int)ShiftPackID.EndlessRampage:
			PopupCatalog.Popup_PackUnlock_EndlessRampageLocked(medalsRequired);
			break;
		case (int)ShiftPackID.PowerSurge:
			PopupCatalog.Popup_PackUnlock_PowerSurgeLocked(medalsRequired);
			break;
		case (int)ShiftPackID.Frankenfizzy:
			PopupCatalog.Popup_PackUnlock_FrankenfizzyLocked(starsRequired);
			break;
		case (int)ShiftPackID.BalancedBreakfast:
			PopupCatalog.Popup_PackUnlock_BalancedBreakfastLocked(starsRequired);
			break;
		case (int)ShiftPackID.FoodFight:
			PopupCatalog.Popup_PackUnlock_FoodFightLocked(starsRequired);
			break;
		}
	}
	
	
	/// <summary>
	/// Handles taps in Lite without the game unlock: pack-less items lead to store upsells, packs
	/// not marked lite are teased, and locked lite packs show their star requirement.
	/// </summary>
	void ListItemInputDelegate_Lite(ShiftPack selectedPack, int index)
	{
		if (selectedPack == null)
		{
			// Coming soon, title as shop or more games
			if (BuildSettings.BuildTarget == HVBuildTarget.Incross)
			{
				// iOS open appstore pages
				PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.MainMenuButton);
			}
			else
			{
				// Android upsell to play store
				AnalyticsManager.Lite_Set(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
				
				// In Lite, index 1 is the inserted upsell item, which links straight to the paid
				// version; the coming-soon item gets the upsell popup instead.
				if (index == 1)
				{
					LiteManager.LinkToPaidVersion();
				}
				else
				{
					PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
				}
			}
		}
		else if (!selectedPack.lite)
		{
			// Tease full versions of packs
			AnalyticsManager.AnalyticsLite analyticsLite = AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon;
			// Packs not listed keep the generic upsell-icon analytics value, and this value is
			// only recorded on the non-Incross branch.
			switch(selectedPack.id)
			{
			case (int)ShiftPackID.BiggestBagger:
				analyticsLite = AnalyticsManager.AnalyticsLite.PackSelectUltimateBagger;
				break;
			case (int)ShiftPackID.EndlessRampage:
				analyticsLite = AnalyticsManager.AnalyticsLite.PackSelectEndlessRampage;
				break;
			case (int)ShiftPackID.PowerSurge:
				analyticsLite = AnalyticsManager.AnalyticsLite.PackSelectPowerSurge;
				break;
			}
			if (BuildSettings.BuildTarget == HVBuildTarget.Incross)
			{
				// iOS open appstore pages
				PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
			}
			else
			{
				// Android upsell to play store
				AnalyticsManager.Lite_Set(analyticsLite);
				
				PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
			}
		}
		else if (selectedPack.id == (int)ShiftPackID.Rampage)
		{
			// Same remaining-star calculation as in the other handlers; the value can be zero or
			// negative.
			int starsRequired = selectedPack.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
			PopupCatalog.Popup_Lite_RampageLocked(starsRequired);
		}
		else if (selectedPack.id == (int)ShiftPackID.Puzzle)
		{
			int starsRequired = selectedPack.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
			PopupCatalog.Popup_Lite_PuzzleLocked(starsRequired);
		}
		else if (selectedPack.id == (int)ShiftPackID.Frankenfizzy)
		{
			int starsRequired = selectedPack.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
			PopupCatalog.Popup_Lite_FrankenfizzyLocked(starsRequired);
		}
		else if (selectedPack.id == (int)ShiftPackID.BalancedBreakfast)
		{
			int starsRequired = selectedPack.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
			PopupCatalog.Popup_Lite_BalancedBreakfastLocked(starsRequired);
		}
		else if (selectedPack.id == (int)ShiftPackID.FoodFight)
		{
			int starsRequired = selectedPack.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
			PopupCatalog.Popup_Lite_FoodFightLocked(starsRequired);
		}
	}
	
	
	public void ListItemSnappedDelegate(IUIListObject obj)
	{
		// A snap to the same item returns early, so there is no sound, analytics or button change.
		UIListItemContainer item = (UIListItemContainer)obj;
		PackSelectIcon icon = null;
		
		// Same container - earlier return
		if (obj == lastSnappedContainer)
		{
			return;
		}
		
		// Do sound
		Managers.Audio.PlaySound(listSwipeSound);
		
		// Analytics
		AnalyticsManager.LevelPackEvent_Scan();
		
		// First time
		for (int i = 0; i < packSelectIcons.Count; i++)
		{
			// One pass marks the old item as snapped away and the new one as snapped to; the new
			// item's icon is kept for the leaderboard check.
			if (packSelectIcons[i].listContainer == lastSnappedContainer)
			{
				// Snapped from
				packSelectIcons[i].SnappedAway();
			}
			else if (packSelectIcons[i].listContainer == item)
			{
				// Snapped to
				packSelectIcons[i].SnappedTo();
				icon = packSelectIcons[i];
			}
		}
		
		// Show/hide leaderboards button if available or not
		if (SocialGamingManager.Leaderboards_Available() && icon.GetPack() != null && SocialGamingManager.Leaderboards_LeaderboardIDFromPack(icon.GetPack()) != string.Empty)
		{
			ShowLeaderboardButton();
		}
		else
		{
			HideLeaderboardButton();
		}
		
		// Updated last, because the loop above still needs the previous container.
		lastSnappedContainer = item;
	}
	
	public void BackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// inputActive stops repeated back taps from triggering the transition again; Enter
			// switches it back on.
			if (Managers.Game.inputActive)
			{
				Managers.Game.inputActive = false;
				GoTo_MainMenu();
			}
		}
	}
	
	/// <summary>
	/// Shared by the on-screen back button and the Android back button.
	/// </summary>
	void GoTo_MainMenu()
	{
		Managers.Gui.PlayBackwardButtonPress();
		Managers.Game.SetState(GameState.MAIN_MENU);
	}
	
	
	public void LeaderboardsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Find pack select icon
			PackSelectIcon packSelectIcon = null;
			// The leaderboard shown belongs to the last snapped item, not to any tapped icon.
			for (int i = 0; i < packSelectIcons.Count; i++)
			{
				if (packSelectIcons[i].listContainer == lastSnappedContainer)
				{
					packSelectIcon = packSelectIcons[i];
					break;
				}
			}

			// Launch native leaderboards list
			if (packSelectIcon != null && packSelectIcon.GetPack() != null && SocialGamingManager.Leaderboards_LeaderboardIDFromPack(packSelectIcon.GetPack()) != string.Empty)
			{
				// Pack IDs not in the switch report the UltimateBagger event, which is the
				// default.
				AnalyticsManager.AnalyticsButtonEvent analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterUltimateBagger;
				switch (packSelectIcon.GetPack().id)
				{
				case (int)ShiftPackID.BiggestBagger:
					analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterUltimateBagger;
					break;
				case (int)ShiftPackID.EndlessRampage:
					analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterEndlessRampage;
					break;
				case (int)ShiftPackID.PowerSurge:
					analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterPowerSurge;
					break;
				}
				AnalyticsManager.ButtonEvent_Set(analyticsEvent);
				
				// The leaderboard ID is looked up again here, after the check above has confirmed
				// it is not empty.
				SocialGamingManager.Leaderboards_Show(SocialGamingManager.Leaderboards_LeaderboardIDFromPack(packSelectIcon.GetPack()));
			}
		}
	}
	
	#endregion
// =====================================================================================================================
}
