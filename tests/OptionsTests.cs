/*
 * Opens the options fan from the main menu and checks each of its buttons. The tests cover the
 * sound toggle, the buttons that open web pages, achievements and restoring purchases.
 */
using UnityEngine;
using Xunit;

public class OptionsTests : Screens
{
	[Fact]
	public void TheOptionsButtonOpensAndClosesTheFan()
	{
		BootToMainMenu();
		Press(Menu.optionsButton);
		// The sound button is enabled only while the fan is open.
		Assert.True(Options.soundButton.controlIsEnabled);
		Press(Menu.optionsButton);
		Assert.False(Options.soundButton.controlIsEnabled);
	}

	[Fact]
	public void TheSoundToggleMutesAndTheChoiceHoldsAfterARestart()
	{
		BootToMainMenu();
		Press(Menu.optionsButton);
		Tap(Options.soundButton);
		// One toggle turns off both sound effects and music.
		Assert.False(Settings.Audio.sfxEnabled);
		Assert.False(Settings.Audio.musicEnabled);

		Restart();
		// Read again after a restart, the setting must still be off.
		Assert.False(Settings.Audio.sfxEnabled);

		Press(Menu.optionsButton);
		Tap(Options.soundButton);
		Assert.True(Settings.Audio.sfxEnabled);
	}

	[Fact]
	public void TrailerFeedbackAndReferralOpenTheirPages()
	{
		BootToMainMenu();
		// The feedback and referral buttons take a tap once they have been up for a second.
		Settle(1.5f);
		Press(Menu.optionsButton);
		Tap(Options.trailerButton);
		Tap(Options.feedbackButton);
		Tap(Options.referralButton);
		// A second tap within a second is held back.
		Tap(Options.referralButton);

		// Four taps give three opened URLs, recorded in the order they were tapped.
		Assert.Equal(3, Application.OpenedURLs.Count);
		Assert.Contains("trailer", Application.OpenedURLs[0]);
		Assert.Contains("feedback", Application.OpenedURLs[1]);
		Assert.Contains("tell-a-friend", Application.OpenedURLs[2]);
	}

	[Fact]
	public void AchievementsAreShownAndTheMenuComesBack()
	{
		BootToMainMenu();
		PlayerLoop.Frame();
		bool shown = false;
		// Records whether the game passed through ACHIEVEMENTS, since by the time of the check it
		// is already back on MAIN_MENU.
		EventManager.OnEventDelegate listener = e => shown |= (GameState)e.userInfo == GameState.ACHIEVEMENTS;
		EventManager.AddListener(listener, EventKind.EventGameStateChanged);
		Press(Menu.optionsButton);
		Tap(OptionsButton("ui_options_achievements"));
		WaitForState(GameState.MAIN_MENU);
		EventManager.RemoveListener(listener, EventKind.EventGameStateChanged);

		Assert.True(shown);
	}

	[Fact]
	public void RestorePurchasesAsksTheStoreAndFindsNothing()
	{
		BuildSettings.BuildTarget = HVBuildTarget.StandAloneMac;
		BootToMainMenu();
		Press(Menu.optionsButton);
		Tap(OptionsButton("ui_options_purchase_refresh"));
		Settle();

		// After the store answers, the processing indicator is hidden and neither purchase is
		// marked as owned.
		Assert.False(Managers.Gui.processingIndicator.activeSelf);
		Assert.False(Managers.Profile.IAP_GameUnlock_Unlocked_Get());
		Assert.False(Managers.Profile.IAP_AdFree_Get());
	}
}
