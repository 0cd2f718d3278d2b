/*
 * Taps through the main menu in the running game and waits for the state each button should reach.
 * The tests cover the mode buttons, pack select, the frenzy pack, the credits screen and back, and
 * the language picker.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : Screens
{

	[Fact]
	public void PlayRevealsTheModesAndClassicOpensPackSelect()
	{
		BootToMainMenu();
		Tap(Menu.playButton);
		Assert.True(Menu.classicButton.gameObject.activeInHierarchy);
		Assert.True(Menu.challengeButton.gameObject.activeInHierarchy);

		Tap(Menu.classicButton);
		WaitForState(GameState.PACK_SELECT);
	}

	[Fact]
	public void WithoutTheFrenzyModePlayGoesStraightToPackSelect()
	{
		// With the frenzy build excluded, Play skips the mode buttons.
		BuildSettings.BuildBlitz = HVBuildBlitz.Exclude;
		BootToMainMenu();
		Tap(Menu.playButton);
		WaitForState(GameState.PACK_SELECT);
		Assert.False(Menu.classicButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ChallengePlaysTheFrenzyPack()
	{
		BootToMainMenu();
		Tap(Menu.playButton);
		Tap(Menu.challengeButton);
		Assert.True(PlayerLoop.RunUntil(() => Managers.Game.gameState == GameState.GAMEPLAY, 10f));
		Assert.Same(Managers.Game.frenzyPack, Managers.Game.currentShiftPack);
		// The frenzy pack has id 8.
		Assert.Equal(8, Managers.Game.currentShiftPack.id);
	}

	[Fact]
	public void InfoShowsTheCreditsAndBackComesBack()
	{
		BootToMainMenu();
		Tap(Menu.infoButton);
		WaitForState(GameState.CREDITS);
		Assert.True(Credits.backButton.gameObject.activeInHierarchy);
		Assert.False(Menu.playButton.gameObject.activeInHierarchy);
		// Escape is checked as a second way back, besides the back button.
		Input.PressKey(KeyCode.Escape);
		WaitForState(GameState.MAIN_MENU);

		Tap(Menu.infoButton);
		WaitForState(GameState.CREDITS);
		Tap(Credits.backButton);
		WaitForState(GameState.MAIN_MENU);
		Assert.True(Menu.playButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ChoosingALanguageChangesTheStringsShownAndIsKept()
	{
		BootToMainMenu();
		SpriteText playLabel = Menu.playButton.GetComponentInChildren<SpriteText>();
		Assert.Equal("Play", playLabel.Text);

		Tap(Menu.languageButton);
		UIButton3D french = null;
		foreach (UIButton3D flag in Menu.languageSelectScript.flagParent.GetComponentsInChildren<UIButton3D>()) {
			// The French flag is picked out by its label text.
			if (flag.GetComponentInChildren<SpriteText>().Text == "Français") french = flag;
		}
		Tap(french);

		// The label on screen changes at once, with no restart needed.
		Assert.Equal("Jouer", playLabel.Text);
		Assert.False(Menu.languageSelectScript.flagParent.gameObject.activeInHierarchy);
		// After a restart the language code must still be FR, which shows the choice was saved.
		Restart();
		Assert.Equal("FR", LanguageManager.language.code);
	}
}
