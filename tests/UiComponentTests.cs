/*
 * Exercises single UI components under the simulated player loop. Most tests boot, build a
 * component by hand on an inactive object, fill its fields, activate it, then step frames or
 * seconds to watch the result. Others open pack select in the Lite build or play a shift and wait
 * for its effects to clear.
 */
using UnityEngine;
using Xunit;

public class UiComponentTests : Shifts
{
	/// <summary>A new inactive object holding a label of its own, so that a component's Awake waits for its fields.</summary>
	static SpriteText Label(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<SpriteText>();
	}

	[Fact]
	public void InTheLiteBuildTheUpsellButtonAndPackTellWhatUnlockingGives()
	{
		// Set before the pack screen opens so its icons are built for the Lite variant; the World
		// base class restores static fields before the next test.
		BuildSettings.BuildVariant = HVBuildVariant.Lite;
		OpenPackSelect();
		string shortBanner = LanguageManager.String_TryGetValue("LiteGameUnlock.Messaging.ButtonBannerShort");
		UpsellPackIcon pack = (UpsellPackIcon)Object.FindObjectOfType(typeof(UpsellPackIcon));
		Assert.Equal(shortBanner, pack.transform.Find("Button/Label").GetComponent<SpriteText>().Text);
		Assert.Equal(LanguageManager.String_TryGetValue("LiteGameUnlock.Messaging.Pack"), pack.transform.Find("Message").GetComponent<SpriteText>().Text);
		// The options take the upsell's button beside their own fan.
		Assert.Equal(shortBanner, Options.transform.parent.Find("Button/Label").GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void AGroupingsSparklesGoAwayOnTheirOwn()
	{
		StartShift(1, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 5, 0);
		Bag(NextOnBelt(), 6, 0);
		GameObject sparkles = null;
		// The assignment inside the condition keeps the found particle object for the checks that
		// follow.
		Assert.True(PlayerLoop.RunUntil(() => (sparkles = GameObject.Find("vfx_grouping_particles(Clone)")) != null, 10f));
		PlayerLoop.RunFor(1f);
		Assert.True(sparkles != null);
		PlayerLoop.RunFor(1f);
		// Unity's overloaded equality reports a destroyed object as null, so this passes once the
		// sparkles remove themselves, even though the reference is still held.
		Assert.True(sparkles == null);
	}

	[Fact]
	public void ATallyCountsUpToItsTargetAndShowsANegativeInRed()
	{
		BootToMainMenu();
		SpriteText label = Label("Tally");
		SpriteTextTally tally = label.gameObject.AddComponent<SpriteTextTally>();
		tally.spriteTexts = new SpriteText[] { label };
		// Activating only after the label list is set lets the tally's start-up code find it.
		label.gameObject.SetActive(true);
		tally.SetTally(100f);
		Assert.Equal("100", label.Text);

		tally.SetTargetTally(250f);
		PlayerLoop.Frame();
		// After a single frame the text lies strictly between the old and new values, so the count
		// moves gradually rather than jumping.
		int shown = int.Parse(label.Text);
		Assert.InRange(shown, 101, 249);
		PlayerLoop.RunFor(1f);
		Assert.Equal("250", label.Text);

		tally.SetTargetTally(-20f);
		// The colour turns red as soon as the negative target is set, before the count reaches it.
		Assert.Equal(Color.red, label.Color);
		PlayerLoop.RunFor(1f);
		Assert.Equal("-20", label.Text);
	}

	[Fact]
	public void AHighlightsCirclesGrowAndFadeOneAfterTheOther()
	{
		BootToMainMenu();
		GameObject go = new GameObject("Highlight");
		go.SetActive(false);
		BAG_Highlight highlight = go.AddComponent<BAG_Highlight>();
		highlight.circle1 = new GameObject("Circle1").AddComponent<PackedSprite>();
		highlight.circle2 = new GameObject("Circle2").AddComponent<PackedSprite>();
		go.SetActive(true);
		Assert.Equal(Vector3.zero, highlight.circle1.transform.localScale);

		PlayerLoop.RunFor(0.5f);
		Assert.True(highlight.circle1.transform.localScale.x > 0f);
		Assert.True(highlight.circle1.Color.a < 1f);
		// Half a second in, only the first circle has grown; the second starts later.
		Assert.Equal(Vector3.zero, highlight.circle2.transform.localScale);
		PlayerLoop.RunFor(1f);
		Assert.True(highlight.circle2.transform.localScale.x > 0f);
	}

	[Fact]
	public void APanelWithBringInPanelComesInWhenItStarts()
	{
		BootToMainMenu();
		GameObject go = new GameObject("Panel");
		go.SetActive(false);
		UIPanel panel = go.AddComponent<UIPanel>();
		go.AddComponent<BringInPanel>();
		bool broughtIn = false;
		panel.AddTempTransitionDelegate(delegate(UIPanelBase p, EZTransition t) { broughtIn = true; });
		go.SetActive(true);
		PlayerLoop.RunFor(0.5f);
		Assert.True(broughtIn);
	}

	[Fact]
	public void AnUpsellBannerSaysWhatTheVariantSells()
	{
		BootToMainMenu();
		BuildSettings.BuildVariant = HVBuildVariant.AdUnlock;
		SpriteText label = Label("Banner");
		UpsellBanner banner = label.gameObject.AddComponent<UpsellBanner>();
		// The label field is private, so it is set by reflection before the object is activated.
		typeof(UpsellBanner).GetField("messageText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(banner, label);
		label.gameObject.SetActive(true);
		PlayerLoop.Frame();
		Assert.Equal(LanguageManager.String_TryGetValue("AdFree.Messaging.ButtonBanner"), label.Text);
	}

	[Fact]
	public void CoinsEarnedShowsEachCountWithItsThousands()
	{
		BootToMainMenu();
		GameObject go = new GameObject("CoinsEarned");
		CoinsEarnedUI coins = go.AddComponent<CoinsEarnedUI>();
		coins.starsLabel = Label("Stars");
		coins.medalsLabel = Label("Medals");
		coins.starsCoinsLabel = Label("StarsCoins");
		coins.medalsCoinsLabel = Label("MedalsCoins");
		coins.SetData(12, 3, 1200, 1500);
		Assert.Equal("12", coins.starsLabel.Text);
		Assert.Equal("3", coins.medalsLabel.Text);
		// N0 adds group separators for the current culture, so the expected text is formatted the
		// same way instead of written literally.
		Assert.Equal(1200.ToString("N0"), coins.starsCoinsLabel.Text);
		Assert.Equal(1500.ToString("N0"), coins.medalsCoinsLabel.Text);
	}
}
