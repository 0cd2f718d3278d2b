/*
 * Drives the game with device input: escape steps back from the pack select to the main menu and
 * there queues one quit popup, and an upside-down device turns both the screen and the ad banner.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : Screens
{
	[Fact]
	public void TheBackKeyRunsTheScreensBackAction()
	{
		OpenPackSelect();
		Input.PressKey(KeyCode.Escape);
		WaitForState(GameState.MAIN_MENU);

		// On the main menu it asks whether to quit.
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Frame();
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		Assert.NotNull(Object.FindObjectOfType(typeof(GenericPopup)));
	}

	[Fact]
	public void TurningTheDeviceUpsideDownTurnsTheScreenAndTheBanner()
	{
		BootToMainMenu();
		Input.deviceOrientation = DeviceOrientation.PortraitUpsideDown;
		PlayerLoop.Frame();

		Assert.Equal(ScreenOrientation.PortraitUpsideDown, Screen.orientation);
		Assert.Equal(ScreenOrientation.PortraitUpsideDown, AdvertManager.bannerOrientation);
	}
}
