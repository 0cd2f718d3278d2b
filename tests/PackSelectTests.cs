/*
 * Walks the classic pack select and shift select screens. The tests cover how packs are listed and
 * locked, what a shift button shows for saved progress, which taps load a shift, and the back
 * buttons. Progress is planted by editing a ShiftData and saving it through the profile before the
 * screens are opened.
 */
using UnityEngine;
using Xunit;

public class PackSelectTests : Screens
{
	private static bool Padlocked(PackSelectIcon icon)
	{
		// An icon counts as locked when the name of any direct child contains padlock.
		foreach (Transform child in icon.transform) {
			if (child.name.Contains("padlock")) return true;
		}
		return false;
	}

	[Fact]
	public void EveryPackIsListedWithItsLockAndTheProfileTotals()
	{
		BootToMainMenu();
		ShiftData first = Managers.Game.shiftPacks[0].shifts[0];
		first.starsEarned = 3;
		first.earnedSilverMedal = true;
		// Saved before pack select opens, so its totals include this shift.
		Managers.Profile.SaveShiftData(first);
		Tap(Menu.playButton);
		Tap(Menu.classicButton);
		WaitForState(GameState.PACK_SELECT);

		// The one saved shift gives the totals: 3 stars and 1 medal.
		Assert.Equal("3", PackSelect.starLabel.Text);
		Assert.Equal("1", PackSelect.medalLabel.Text);
		foreach (ShiftPack pack in Managers.Game.shiftPacks) {
			PackSelectIcon icon = SwipeTo(pack.id);
			Assert.NotNull(icon);
			// At first only pack 1 is unlocked.
			Assert.Equal(pack.id != 1, Padlocked(icon));
		}
	}

	/// <summary>Taps the pack and runs until gameplay; true when shift select was passed through.</summary>
	private static bool PlayPack(int packId)
	{
		bool shiftSelect = false;
		// Records whether SHIFT_SELECT was passed on the way to GAMEPLAY, and the listener is
		// removed once gameplay starts.
		EventManager.OnEventDelegate listener = e => shiftSelect |= (GameState)e.userInfo == GameState.SHIFT_SELECT;
		EventManager.AddListener(listener, EventKind.EventGameStateChanged);
		Tap(SwipeTo(packId).tapButton);
		Assert.True(PlayerLoop.RunUntil(() => Managers.Game.gameState == GameState.GAMEPLAY, 10f));
		EventManager.RemoveListener(listener, EventKind.EventGameStateChanged);
		Assert.Equal(packId, Managers.Game.currentShiftPack.id);
		Assert.Equal(0, Managers.Game.currentShiftPack.currentShiftIndex);
		return shiftSelect;
	}

	[Fact]
	public void APackOfSeveralShiftsOpensItsShiftSelectWhereOnlyAnUnlockedShiftLoads()
	{
		BootToMainMenu();
		ShiftData first = Managers.Game.shiftPacks[0].shifts[0];
		first.starsEarned = 2;
		first.earnedGoldMedal = true;
		first.successfulPlaythroughs = 1;
		Managers.Profile.SaveShiftData(first);
		Tap(Menu.playButton);
		Tap(Menu.classicButton);
		WaitForState(GameState.PACK_SELECT);
		Tap(SwipeTo(1).tapButton);
		WaitForState(GameState.SHIFT_SELECT);

		// The first pack shows five shift buttons.
		Assert.Equal(5, ShiftSelect.shiftParent.childCount);
		Transform played = ShiftButton(0);
		Assert.Equal("1", played.Find("Number").GetComponent<SpriteText>().Text);
		// Two stars were saved, so Star2 shows and Star3 is hidden. Gold was saved, so the gold
		// medal shows and silver is hidden.
		Assert.False(played.Find("Stars/Star2").GetComponent<Sprite>().IsHidden());
		Assert.True(played.Find("Stars/Star3").GetComponent<Sprite>().IsHidden());
		Assert.False(played.Find("Medals/Gold").GetComponent<PackedSprite>().IsHidden());
		Assert.True(played.Find("Medals/Silver").GetComponent<PackedSprite>().IsHidden());
		Assert.False(ShiftButton(1).Find("Lock").gameObject.activeSelf);
		// The second row asks for 6 stars
		Transform locked = ShiftButton(4);
		Assert.True(locked.position.y < played.position.y);
		Assert.True(locked.Find("Lock").gameObject.activeSelf);
		// 6 stars asked minus the 2 earned leaves 4 on the lock. The medal icon is hidden because
		// the lock asks for stars.
		Assert.Equal("4", locked.Find("Lock/Count").GetComponent<SpriteText>().Text);
		Assert.True(locked.Find("Lock/MedalIcon").GetComponent<PackedSprite>().IsHidden());

		Tap(locked.GetComponent<UIButton3D>());
		// Tapping the locked shift must leave the game on shift select after a second.
		PlayerLoop.RunFor(1f);
		Assert.Equal(GameState.SHIFT_SELECT, Managers.Game.gameState);

		Tap(ShiftButton(1).GetComponent<UIButton3D>());
		// The unlocked second shift loads with index 1.
		Assert.True(PlayerLoop.RunUntil(() => Managers.Game.currentShift != null && Managers.Game.currentShift.shiftData.index == 1, 10f));
	}

	[Fact]
	public void ShiftSelectBackReturnsToPackSelect()
	{
		OpenPackSelect();
		Tap(SwipeTo(1).tapButton);
		WaitForState(GameState.SHIFT_SELECT);
		Tap(ShiftSelect.backButton);
		WaitForState(GameState.PACK_SELECT);
	}

	[Fact]
	public void AOneShiftPackLoadsItsShiftAtOnce()
	{
		BootToMainMenu();
		// Pack 4 is unlocked directly, and PlayPack must report that no shift select was passed.
		Managers.Game.GetShiftPackFromID(4).SetUnlocked(true);
		Tap(Menu.playButton);
		Tap(Menu.classicButton);
		WaitForState(GameState.PACK_SELECT);
		Assert.False(PlayPack(4));
	}

	[Fact]
	public void TappingALockedPackOffersItsUnlock()
	{
		OpenPackSelect();
		Tap(SwipeTo(2).tapButton);

		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		IAPPopup popup = (IAPPopup)Object.FindObjectOfType(typeof(IAPPopup));
		// The unlock offer's message must contain 5 while the state stays on pack select.
		Assert.Contains("5", popup.messageLabel.Text);
		Assert.Equal(GameState.PACK_SELECT, Managers.Game.gameState);
	}

	[Fact]
	public void BackReturnsToTheMainMenu()
	{
		OpenPackSelect();
		Tap(PackSelect.backButton);
		WaitForState(GameState.MAIN_MENU);
	}
}
