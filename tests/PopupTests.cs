using UnityEngine;
using Xunit;

public class PopupTests : Screens
{
	/// <summary>The popup of that kind on screen, once it has come in and takes input.</summary>
	static T WaitForPopup<T>() where T : Popup
	{
		T popup = null;
		Assert.True(PlayerLoop.RunUntil(() => (popup = (T)Object.FindObjectOfType(typeof(T))) != null && Managers.Game.inputActive, 5f), "no " + typeof(T).Name);
		return popup;
	}

	/// <summary>Drags the reward's ribbon down with one finger put on its upper part, as far as its pull asks.</summary>
	static void PullRibbon(RewardPopup popup)
	{
		Vector2 at = Camera.main.WorldToScreenPoint(popup.pullCollider.transform.position + new Vector3(0f, 0.5f, 0f));
		Input.SetTouches(new Touch { phase = TouchPhase.Began, position = at });
		PlayerLoop.Frame();
		for (int i = 1; i <= 5; i++) {
			Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = at + new Vector2(0f, -40f * i) });
			PlayerLoop.Frame();
		}
		Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = at + new Vector2(0f, -200f) });
		PlayerLoop.Frame();
	}

	[Fact]
	public void PopupsComeOneAtATimeAndEachButtonRunsItsCallback()
	{
		BootToMainMenu();
		PopupCatalog.Popup_Error_Purchase();
		Managers.Profile.PopUp_CantProgress(Profile.CantProgressPopUpType.Stars, 30);
		GenericPopup popup = WaitForPopup<GenericPopup>();
		Assert.Equal(2, PopupManager.GetPopupQueueLength());
		Assert.Equal(LanguageManager.String_TryGetValue("Popup.Error.Purchase.Title"), popup.headerLabel.Text);
		Assert.False(Managers.Gui.popupOverlay.IsHidden());

		// The next one follows on the same view: the lock shows the stars asked for.
		Tap(popup.leftButton);
		Assert.True(PlayerLoop.RunUntil(() => PopupManager.GetPopupQueueLength() == 1 && Managers.Game.inputActive, 5f));
		Assert.Equal("30", popup.GetIcon().GetComponentInChildren<SpriteText>().Text);
		Assert.True(popup.GetIcon().transform.Find("MedalIcon").GetComponent<PackedSprite>().IsHidden());
		Assert.False(Managers.Gui.popupOverlay.IsHidden());

		// Its one button goes to the pack select; the overlay goes with the last popup.
		Tap(popup.rightButton);
		WaitForState(GameState.PACK_SELECT);
		Settle(1f);
		Assert.Equal(0, PopupManager.GetPopupQueueLength());
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(Managers.Gui.popupOverlay.IsHidden());
	}

	[Fact]
	public void TheQuitPopupsNoKeepsTheGameAndYesFadesToBlackAndQuits()
	{
		BootToMainMenu();
		Input.PressKey(KeyCode.Escape);
		GenericPopup popup = WaitForPopup<GenericPopup>();
		Tap(popup.rightButton);
		Settle(2f);
		Assert.False(PlayerLoop.QuitRequested);
		Assert.Equal(0, PopupManager.GetPopupQueueLength());

		Input.PressKey(KeyCode.Escape);
		WaitForPopup<GenericPopup>();
		Tap(popup.leftButton);
		Assert.True(PlayerLoop.RunUntil(() => PlayerLoop.QuitRequested, 5f));
		Assert.Equal(Color.black, Managers.Gui.fadeSprite.Color);
	}

	[Fact]
	public void ARewardUnwrapsWhenItsRibbonIsPulledAndTheNextFollowsOnTheShiftSelect()
	{
		BootToMainMenu();
		ShiftPack standard = Managers.Game.GetShiftPackFromID(1);
		ShiftPack rampage = Managers.Game.GetShiftPackFromID(2);
		PopupCatalog.Popup_Reward_LevelRowUnlock(standard.shifts[4]);
		PopupCatalog.Popup_Reward_PackUnlock(rampage, RewardType.Stars);
		RewardPopup popup = WaitForPopup<RewardPopup>();
		Assert.Equal("6", popup.bannerLabel.Text);
		Assert.False(popup.starIcon.IsHidden());
		Assert.True(popup.medalIcon.IsHidden());
		Assert.False(popup.rewardGO.activeSelf);

		PullRibbon(popup);
		Assert.True(PlayerLoop.RunUntil(() => popup.rewardGO.activeSelf, 3f));
		Assert.False(popup.congratsGO.activeSelf);

		// Okay opens the row's shift select; the pack's reward shows meanwhile.
		Tap(popup.leftButton);
		WaitForState(GameState.SHIFT_SELECT);
		Settle(1f);
		Assert.Same(standard, Managers.Game.currentShiftPack);
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		Assert.True(popup != null && popup.gameObject.activeInHierarchy);
		Assert.Equal("5", popup.bannerLabel.Text);

		// Its "try it" away from pack select goes to the pack select with that pack.
		Tap(popup.leftButton);
		WaitForState(GameState.PACK_SELECT);
		Assert.Same(rampage, Managers.Game.currentShiftPack);
		Assert.Equal(0, PopupManager.GetPopupQueueLength());
	}

	[Fact]
	public void TheRatingPromptComesByPlaytimeUnlocksAndLaunchesAndKeepsTheAnswer()
	{
		BootToMainMenu();
		Assert.False(RatingManager.Process(true, false, false));

		// Past an hour's play, a pack unlock queues it for the next good result.
		Managers.Profile.Analytics_SaveOnQuit(1.5f * 3600f);
		Assert.False(RatingManager.Process(true, false, false));
		Assert.False(RatingManager.Process(true, true, true));
		Assert.Equal(0, PopupManager.GetPopupQueueLength());
		Assert.True(RatingManager.Process(true, false, false));
		GenericPopup popup = WaitForPopup<GenericPopup>();
		Assert.Equal(LanguageManager.String_GetValue("Rating.Message0.Body"), popup.messageLabel.Text);
		Tap(popup.leftButton);
		Settle(1f);
		Assert.Equal(RatingManager.RatingState.Later, Managers.Profile.Rating_State_Get());

		// After "later": two more hours' play, then sixteen launches bring it back; "rate" opens the store.
		Managers.Profile.Analytics_SaveOnQuit(2.5f * 3600f);
		Assert.False(RatingManager.Process(false, true, false));
		for (int i = 0; i < 14; i++) {
			Managers.Profile.Analytics_SaveOnQuit(0f);
		}
		// The last launch suspends and resumes: a new session, as it shows once a session.
		PlayerLoop.Pause(true);
		PlayerLoop.Pause(false);
		Assert.True(RatingManager.Process(false, true, false));
		popup = WaitForPopup<GenericPopup>();
		Assert.Equal(LanguageManager.String_GetValue("Rating.Message1.Body"), popup.messageLabel.Text);
		Tap(popup.rightButton);
		Settle(1f);
		Assert.Equal(RatingManager.RatingState.Rated, Managers.Profile.Rating_State_Get());
		Assert.Contains("market://details", Application.OpenedURLs[0]);

		// Rated, it stays away for this version.
		Managers.Profile.Analytics_SaveOnQuit(10f * 3600f);
		Assert.False(RatingManager.Process(true, true, false));
	}

	[Fact]
	public void ClearingTheQueueLeavesTheShownPopupToCloseAndAMovedPopupCentresItsMessage()
	{
		BootToMainMenu();
		PopupCatalog.Popup_Error_Purchase();
		PopupCatalog.Popup_Error_Purchase();
		GenericPopup popup = WaitForPopup<GenericPopup>();
		Vector3 message = popup.messageLabel.transform.localPosition;
		bool emptied = false;
		PopupManager.SetQueueEmptyCallback(() => emptied = true);
		PopupManager.ClearPopupQueue();
		Tap(popup.leftButton);
		Settle(1f);
		Assert.True(emptied);
		Assert.True(Managers.Gui.popupOverlay.IsHidden());

		popup.transform.position = new Vector3(3f, 2f, -20f);
		PopupCatalog.Popup_Error_Purchase();
		WaitForPopup<GenericPopup>();
		Assert.Equal(message, popup.messageLabel.transform.localPosition);
	}

	[Fact]
	public void APurchaseRewardGlowsAfterAStarRewardHidItsGlow()
	{
		BootToMainMenu();
		PopupCatalog.Popup_Reward_PackUnlock(Managers.Game.GetShiftPackFromID(2), RewardType.Stars);
		PopupCatalog.Popup_Reward_PackUnlock(Managers.Game.GetShiftPackFromID(4), RewardType.Purchase);
		RewardPopup popup = WaitForPopup<RewardPopup>();
		Tap(popup.rightButton);
		Assert.True(PlayerLoop.RunUntil(() => PopupManager.GetPopupQueueLength() == 1 && Managers.Game.inputActive, 5f));
		Assert.True(popup.glow2.gameObject.activeSelf);
	}
}
