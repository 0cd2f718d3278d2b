/*
 * Tests in-app purchases through the frontend and through MoneyManager: packs, coins, the coin
 * doubler, ad-free, the game unlock, restoring, and the promotion shown after wins. Purchases come
 * back unpaid unless a test pays for them. PaidByTheStore does this through the Google store's
 * static events, which it reaches by reflection. Listen records each attempt that MoneyManager
 * reports, and the tests compare that whole list. Build target, variant and platform are set
 * before booting, because the asserts expect them to choose the store and the screens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class PurchaseTests : Shifts
{
	/// <summary>
	/// Each (product, paid) pair in the order reported; the tests compare the whole list, so an
	/// extra attempt fails them.
	/// </summary>
	private readonly List<KeyValuePair<IAPProduct, bool>> attempts = new List<KeyValuePair<IAPProduct, bool>>();

	/// <summary>
	/// xUnit builds a new instance for each test, so the events are emptied before every test.
	/// </summary>
	public PurchaseTests()
	{
		// The store stand-ins' events are static: every earlier boot in this process left its store's handlers on them.
		foreach (Type t in new Type[] { typeof(GoogleIABManager), typeof(AmazonIAPManager) }) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)) {
				// Only delegate-typed fields are cleared; any other static field of the two types
				// keeps its value.
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
			}
		}
	}

	private void Listen()
	{
		// The handler is added after the boot and writes into this instance's list only.
		MoneyManager.ProductPurchaseAttempted += (p, ok) => attempts.Add(new KeyValuePair<IAPProduct, bool>(p, ok));
	}

	private static void RaiseGoogle(string eventName, object arg)
	{
		// The event's backing field is read by name, and its value is null unless a handler is
		// attached, so raising needs a subscriber; DynamicInvoke passes arg as the one argument.
		Delegate handlers = (Delegate)typeof(GoogleIABManager).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		handlers.DynamicInvoke(arg);
	}

	/// <summary>Buys with the store's refusal held back, then has the store report the SKU paid (test code only).</summary>
	private static void PaidByTheStore(Action buy, string sku)
	{
		FieldInfo failed = typeof(GoogleIABManager).GetField("purchaseFailedEvent", BindingFlags.Static | BindingFlags.NonPublic);
		object refusal = failed.GetValue(null);
		// While buy runs, a refusal raised during the call reaches no handler. The refusal's
		// handlers are put back afterwards so that later purchases can still fail, and only then
		// is the SKU reported paid.
		failed.SetValue(null, null);
		buy();
		failed.SetValue(null, refusal);
		RaiseGoogle("purchaseSucceededEvent", new GooglePurchase { productId = sku });
	}

	/// <summary>The IAP popup, once it has come in and takes taps.</summary>
	private static IAPPopup ShownIAPPopup { get { Settle(1f); return (IAPPopup)UnityEngine.Object.FindObjectOfType(typeof(IAPPopup)); } }

	/// <summary>How many of the pack's unlock and its shifts' unlocks the profile holds.</summary>
	private static int ProfileUnlocks(int packId)
	{
		// The count runs from 0 to 1 plus the pack's shift count, and the pack tests assert both
		// ends.
		int count = Managers.Profile.IsPackUnlocked(packId) ? 1 : 0;
		foreach (ShiftData shift in Managers.Game.GetShiftPackFromID(packId).shifts) {
			if (Managers.Profile.IsShiftUnlocked(shift.GetShiftId())) count++;
		}
		return count;
	}

	[Fact]
	public void APackPurchaseComesBackUnpaidAndUnlocksNothing()
	{
		OpenPackSelect();
		Listen();
		Tap(SwipeTo(2).tapButton);
		Tap(ShownIAPPopup.rightButton);

		Assert.Equal(new[] { new KeyValuePair<IAPProduct, bool>(IAPProduct.Rampage, false) }, attempts);
		// The offer and, behind it, the purchase error.
		Assert.Equal(2, PopupManager.GetPopupQueueLength());
		// The processing indicator is expected to be hidden again once the unpaid answer has come
		// back.
		Assert.False(Managers.Gui.processingIndicator.activeSelf);
		Assert.Equal(0, ProfileUnlocks(2));
	}

	[Fact]
	public void APaidPackUnlocksWithItsShiftsAndIsConfirmed()
	{
		OpenPackSelect();
		Listen();
		Tap(SwipeTo(2).tapButton);
		PaidByTheStore(() => Tap(ShownIAPPopup.rightButton), "bagit_iap_packunlock_rampage");

		Assert.Equal(new[] { new KeyValuePair<IAPProduct, bool>(IAPProduct.Rampage, true) }, attempts);
		// The pack's unlock plus one for each of its shifts, all written to the profile.
		Assert.Equal(1 + Managers.Game.GetShiftPackFromID(2).shifts.Count, ProfileUnlocks(2));
		// The offer and, behind it, the unlock's confirmation.
		Assert.Equal(2, PopupManager.GetPopupQueueLength());
		Assert.Equal(0, ProfileUnlocks(3));
	}

	[Fact]
	public void TheFrenzyCoinShopAddsCoinsOnlyWhenPaidAndTheBalanceShowsThem()
	{
		BootToMainMenu();
		Managers.Game.frenzyPack.shifts[0].successfulPlaythroughs = 1;
		Tap(Menu.playButton);
		Tap(Menu.challengeButton);
		// The balance label is read only after the display exists and input is active, and one
		// frame more has passed.
		Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(CurrencyDisplay)) != null && Managers.Game.inputActive, 10f), "no frenzy intro");
		PlayerLoop.Frame();
		SpriteText balance = ((CurrencyDisplay)UnityEngine.Object.FindObjectOfType(typeof(CurrencyDisplay))).coinsLabel;
		Assert.Equal("0", balance.Text);
		// The menu key opens the coin shop once the frenzy has been played.
		Input.PressKey(KeyCode.Menu);
		PlayerLoop.Frame();
		FrenzyUpsell shop = FrenzyMode.inst.frenzyUpsell;
		Assert.True(shop.gameObject.activeSelf);

		Tap(shop.buyButtons[0]);
		PlayerLoop.Frame();
		// An unpaid coin purchase leaves the label at "0" and queues one popup.
		Assert.Equal("0", balance.Text);
		Assert.Equal(1, PopupManager.GetPopupQueueLength());

		// Coins are consumed once paid.
		PaidByTheStore(() => Tap(shop.buyButtons[0]), "bagit_iap_currency_tier1_managed");
		// The coins reach the balance only when the consume succeeds, and the label shows "1000"
		// after one more frame.
		RaiseGoogle("consumePurchaseSucceededEvent", new GooglePurchase { productId = "bagit_iap_currency_tier1_managed" });
		PlayerLoop.Frame();
		Assert.Equal("1000", balance.Text);
		// The error and, behind it, the coins bought.
		Assert.Equal(2, PopupManager.GetPopupQueueLength());
	}

	[Theory]
	[InlineData(HVBuildTarget.Amazon, RuntimePlatform.LinuxPlayer, 0)]
	[InlineData(HVBuildTarget.SkyNet, RuntimePlatform.LinuxPlayer, 1)]
	[InlineData(HVBuildTarget.iOSUniversal, RuntimePlatform.IPhonePlayer, 1)]
	public void EveryStoreAnswersUnpaid(HVBuildTarget target, RuntimePlatform platform, int errorPopups)
	{
		// Both values are set before the boot, and the data rows expect them to choose the store:
		// Amazon queues no error popup, while SkyNet and iOS queue one each.
		BuildSettings.BuildTarget = target;
		Application.platform = platform;
		BootToMainMenu();
		bool? paid = null;
		MoneyManager.Purchase(IAPProduct.AdFree, (p, ok) => paid = ok);

		// paid is a nullable bool, so this assert also fails if the callback never ran and paid is
		// still null.
		Assert.False(paid);
		Assert.Equal(errorPopups, PopupManager.GetPopupQueueLength());
		Assert.False(Managers.Gui.processingIndicator.activeSelf);
		Assert.False(Managers.Profile.IAP_AdFree_Get());
	}

	[Fact]
	public void RestoringOnAnIPhoneFindsNothing()
	{
		BuildSettings.BuildTarget = HVBuildTarget.iOSUniversal;
		Application.platform = RuntimePlatform.IPhonePlayer;
		BootToMainMenu();
		Press(Menu.optionsButton);
		Tap(OptionsButton("ui_options_purchase_refresh"));

		Assert.False(Managers.Gui.processingIndicator.activeSelf);
		Assert.False(Managers.Profile.IAP_GameUnlock_Unlocked_Get());
	}

	[Fact]
	public void TheLiteResultsBannerLinksToThePaidVersion()
	{
		BuildSettings.BuildVariant = HVBuildVariant.Lite;
		StartShift(1, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 5, 0);
		Bag(NextOnBelt(), 6, 0);
		WaitForResults();
		Listen();
		UIButton3D banner = null;
		// The banner is picked by its clone name; if no button matches, banner stays null and the
		// position read below throws.
		foreach (UIButton3D b in (UIButton3D[])UnityEngine.Object.FindObjectsOfType(typeof(UIButton3D))) {
			if (b.name == "ui_lite_banner(Clone)") banner = b;
		}
		// The banner slides on the wall clock.
		Thread.Sleep(600);
		PlayerLoop.Frame();
		// After the wait and one frame, the banner's y matches the world y of the camera's
		// viewport bottom to three decimal places.
		Assert.Equal(Camera.main.ViewportToWorldPoint(Vector3.zero).y, banner.transform.position.y, 3);

		Tap(banner);
		// Tapping the banner queues the upsell, the one popup here.
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		Tap(ShownIAPPopup.rightButton);
		// The game unlock is bought and comes back unpaid: the error follows the upsell.
		Assert.Equal(new[] { new KeyValuePair<IAPProduct, bool>(IAPProduct.GameUnlock, false) }, attempts);
		Assert.Equal(2, PopupManager.GetPopupQueueLength());
		Assert.False(Managers.Profile.IAP_GameUnlock_Unlocked_Get());
	}

	[Fact]
	public void AdUnlockOffersAdFreeFromThePackList()
	{
		BuildSettings.BuildVariant = HVBuildVariant.AdUnlock;
		OpenPackSelect();
		Listen();
		PackSelect.packSelectScrollList.ScrollToItem(1, 0f);
		// Tapping the upsell icon starts the ad-free purchase at once, as the single recorded
		// attempt shows.
		Tap(((UpsellPackIcon)UnityEngine.Object.FindObjectOfType(typeof(UpsellPackIcon))).GetComponent<PackSelectIcon>().tapButton);

		Assert.Equal(new[] { new KeyValuePair<IAPProduct, bool>(IAPProduct.AdFree, false) }, attempts);
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		Assert.False(Managers.Profile.IAP_AdFree_Get());
	}

	[Fact]
	public void GameUnlockLocksPacksBehindItsPurchaseAndUpsellsEveryHalfHour()
	{
		BuildSettings.BuildVariant = HVBuildVariant.GameUnlock;
		OpenPackSelect();
		Listen();
		Tap(SwipeTo(2).tapButton);
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		Tap(ShownIAPPopup.rightButton);
		Assert.Equal(new[] { new KeyValuePair<IAPProduct, bool>(IAPProduct.GameUnlock, false) }, attempts);
		Assert.False(Managers.Profile.IAP_GameUnlock_Unlocked_Get());
		Assert.Equal(0, ProfileUnlocks(2));
		Settle();
		// The left button is expected to close the queued popups, leaving the queue empty.
		Tap(((GenericPopup)UnityEngine.Object.FindObjectOfType(typeof(GenericPopup))).leftButton);
		Settle();
		Assert.Equal(0, PopupManager.GetPopupQueueLength());

		// The upsell counts the wall-clock time between level loads.
		FieldInfo prevTime = typeof(MoneyManager).GetField("prevTime", BindingFlags.Static | BindingFlags.NonPublic);
		// Going by the test's name, the half hour is crossed only by the two spans added together:
		// 29 minutes before the shift's load shows nothing, and 2 more before the menu's load, 31
		// in all, brings the upsell.
		prevTime.SetValue(null, DateTime.Now.AddMinutes(-29));
		Managers.Game.currentShiftPack = Managers.Game.GetShiftPackFromID(1);
		Managers.Game.LoadShift(0);
		Assert.True(PlayerLoop.RunUntil(() => Managers.Game.gameState == GameState.GAMEPLAY && Managers.Game.inputActive, 10f));
		Assert.Equal(0, PopupManager.GetPopupQueueLength());
		prevTime.SetValue(null, DateTime.Now.AddMinutes(-2));
		Managers.Game.SetState(GameState.MAIN_MENU);
		Assert.True(PlayerLoop.RunUntil(() => PopupManager.GetPopupQueueLength() == 1, 5f));
		Assert.Equal(LanguageManager.String_TryGetValue("GameUnlock.Popup.UnlockUpsell.Message"), ShownIAPPopup.messageLabel.Text);
	}

	[Fact]
	public void CoinsAreEarnedDoubledOnceTheDoublerIsOwnedAndKept()
	{
		BootToMainMenu();
		// Before the doubler is owned, Earn(10, true) returns the 10 unchanged. After it is
		// bought, the same call returns 20, while Earn(10, false) stays at 10.
		Assert.Equal(10, CurrencyManager.Earn(10, true));
		PaidByTheStore(() => MoneyManager.Purchase(IAPProduct.CurrencyDoubler, null), "bagit_iap_currency_doubler");
		Assert.Equal(20, CurrencyManager.Earn(10, true));
		Assert.Equal(10, CurrencyManager.Earn(10, false));

		// Bought coins are consumed at the store before they count, and are never doubled.
		PaidByTheStore(() => MoneyManager.Purchase(IAPProduct.CurrencyTier1, null), "bagit_iap_currency_tier1_managed");
		// The paid coin purchase queues nothing until its consume succeeds.
		Assert.Equal(0, PopupManager.GetPopupQueueLength());
		RaiseGoogle("consumePurchaseSucceededEvent", new GooglePurchase { productId = "bagit_iap_currency_tier1_managed" });
		int tier1 = CurrencyManager.GetAmount("Coins_Purchase_Tier1");
		Assert.True(tier1 > 0);
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		// The popup's message shows the amount formatted with N0, with the current culture's group
		// separators.
		Assert.Contains(tier1.ToString("N0"), ((CoinPopup)UnityEngine.Object.FindObjectOfType(typeof(CoinPopup))).messageLabel.Text);

		Restart();
		string saved = Path.Combine(SaveUtil.GetInternalDataPath(), "currency.txt");
		// The coins earned above add up to 10 + 20 + 10 = 40, and the bought tier is added to
		// them. The next line shows the doubler still applied after the restart: Earn(1, true) is
		// 2.
		Assert.Equal(40 + tier1, new DataFile(saved).GetInt("coins"));
		Assert.Equal(2, CurrencyManager.Earn(1, true));
	}

	[Fact]
	public void ThePromotionWaitsForFourWinsInOneSessionAndADayBetween()
	{
		BuildSettings.BuildTarget = HVBuildTarget.iOSUniversal;
		BootToMainMenu();
		IddictionManager.Init();
		// Wins before a suspend do not count.
		for (int i = 0; i < 3; i++) IddictionManager.Event_Level_Success();
		PlayerLoop.Pause(true);
		PlayerLoop.Pause(false);
		IddictionManager.Event_Level_Success();
		IddictionManager.DisplayPromotion();
		// The last display time stays in year 1900 while the promotion has not been shown.
		Assert.Equal(1900, Managers.Profile.Iddiction_LastDisplayTime_Get().Year);

		for (int i = 0; i < 3; i++) IddictionManager.Event_Level_Success();
		IddictionManager.DisplayPromotion();
		// After the suspend, these three wins plus the one above make four, so the promotion shows
		// and the display time is recent.
		Assert.True(Managers.Profile.Iddiction_LastDisplayTime_Get() > DateTime.Now.AddHours(-2));

		// Within a day of the last showing, four new wins are not enough; after it they are.
		Managers.Profile.Iddiction_LastDisplayTime_Set(DateTime.Now.AddHours(-23));
		for (int i = 0; i < 4; i++) IddictionManager.Event_Level_Success();
		IddictionManager.DisplayPromotion();
		// The display time is still 23 hours old, so the promotion did not show. At 25 hours the
		// next call shows it without any new wins.
		Assert.True(Managers.Profile.Iddiction_LastDisplayTime_Get() < DateTime.Now.AddHours(-22));
		Managers.Profile.Iddiction_LastDisplayTime_Set(DateTime.Now.AddHours(-25));
		IddictionManager.DisplayPromotion();
		Assert.True(Managers.Profile.Iddiction_LastDisplayTime_Get() > DateTime.Now.AddHours(-2));
	}

	[Fact]
	public void AnInstallWithLaunchesFromBeforeThePromotionIsPaidAndNeverSeesIt()
	{
		// The profile file is written before the boot, so the install starts with a launch count
		// of 1.
		File.WriteAllText(Path.Combine(dataPath, "profile0.txt"), "analyticsLaunchCount=i:1\n");
		BootToMainMenu();
		for (int i = 0; i < 4; i++) IddictionManager.Event_Level_Success();
		IddictionManager.DisplayPromotion();
		// Four wins in one session still leave the promotion unshown for this install.
		Assert.Equal(1900, Managers.Profile.Iddiction_LastDisplayTime_Get().Year);
	}
}
