using UnityEngine;
using Xunit;

public class PackSelectTests : Screens
{
	private static bool Padlocked(PackSelectIcon icon)
	{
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
		Managers.Profile.SaveShiftData(first);
		Tap(Menu.playButton);
		Tap(Menu.classicButton);
		WaitForState(GameState.PACK_SELECT);

		Assert.Equal("3", PackSelect.starLabel.Text);
		Assert.Equal("1", PackSelect.medalLabel.Text);
		foreach (ShiftPack pack in Managers.Game.shiftPacks) {
			PackSelectIcon icon = SwipeTo(pack.id);
			Assert.NotNull(icon);
			Assert.Equal(pack.id != 1, Padlocked(icon));
		}
	}

	/// <summary>Taps the pack and runs until gameplay; true when shift select was passed through.</summary>
	private static bool PlayPack(int packId)
	{
		bool shiftSelect = false;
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
	public void TappingAnUnlockedPackOpensItsCurrentShift()
	{
		OpenPackSelect();
		Assert.True(PlayPack(1));
	}

	[Fact]
	public void AOneShiftPackLoadsItsShiftAtOnce()
	{
		BootToMainMenu();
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
