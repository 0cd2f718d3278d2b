/*
 * Drives the main menu screen: Start wires the button handlers and lays out the controls once,
 * then the game's state changes run the Enter and Exit coroutines. Each takes the previous or next
 * GameState and animates the logo, play, options, info and language controls in or out. The build
 * target and variant add content: a logo prefab loaded for the Calmevan target, and a tilted
 * "FREE" label on the logo for Lite and AdUnlock builds, shown or hidden on each entry by purchase
 * state. When blitz is included, Play swaps itself for classic and challenge mode buttons instead
 * of going to pack selection. Awake has to run before Start, because the screen-width layout moves
 * the logos Awake creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BAG_MainMenu : MonoBehaviour {
	private const int WELNERO_PROMO_BOOT_COUNT= 5;
	
	
	public BAG_Frontend frontend;
	
	// Play button panel
	public UIPanel playButtonPanel;
	public UIButton playButton;
	
	// Options button panel
	public UIPanel optionsButtonPanel;
	public UIButton optionsButton;
	public UIPanel optionsPanel;
	public BAG_Options optionsScript;
	
	// Info button panel
	public UIPanel infoButtonPanel;
	public UIButton infoButton;
	
	// Logo
	public SpriteRoot logoSprite;
	public UIButton3D logoButton; // Only for Lite builds
	public GameObject languageButtonGO;
	public UIButton3D languageButton;
	public BAG_LanguageSelect languageSelectScript;

	// Game mode start buttons
	public UIButton3D classicButton;
	public UIButton3D challengeButton;
	
	// Wiggles
	public MainMenuAnim mainMenuAnim;
	
	// Lite Text
	private SpriteText liteText;
	
	// Calmevan logos
	public string calmevanLogosPath;
	private GameObject calmevanLogos;
	
	
	/// <summary>
	/// Only the Calmevan target loads and instantiates the logo prefab, parented under this menu.
	/// If the prefab is missing, the error is logged and calmevanLogos stays null, which every
	/// later use checks.
	/// </summary>
	void Awake() {
		if (BuildSettings.BuildTarget == HVBuildTarget.Calmevan) {
			GameObject logosPrefab = Resources.Load(calmevanLogosPath) as GameObject;
			if (logosPrefab != null) {
				calmevanLogos = GameObject.Instantiate(logosPrefab) as GameObject;
				calmevanLogos.transform.parent = transform;
				UIButton3D calmevanButton = calmevanLogos.GetComponentInChildren<UIButton3D>();
				if (calmevanButton != null) {
					// Only the first UIButton3D found in the prefab gets the tap handler; a prefab
					// without one still shows its logos.
					calmevanButton.SetInputDelegate(CyveDexButtonDelegate);
				}
			} else {
				Debug.LogError("Could not find calmevan logos in Resource folder at " + calmevanLogosPath);
			}
		}
	}
	

	// Use this for initialization
	void Start() {
		// Handlers are attached once here. The options and language handlers belong to their own
		// scripts, so those scripts own what a tap does.
		playButton.SetInputDelegate(PlayButtonDelegate);
		optionsButton.SetInputDelegate(optionsScript.OptionsButtonDelegate);
		infoButton.SetInputDelegate(InfoButtonDelegate);
		languageButton.SetInputDelegate(languageSelectScript.LanguageSelectButtonDelegate);
		
		// Anchors are placed first because PositionUIForScreenWidth reads the positions of the
		// anchored corner slot objects.
		Managers.Gui.PositionScreenAnchors();
		PositionUIForScreenWidth();
		
		// The ad offset is checked only at start and is applied after the width layout, so it adds
		// to those positions.
		if (AdvertManager.IsDisplayingBanner()) {
			PositionUIForAds();
		}
		
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
			// Create Lite Text
			liteText = new GameObject("Lite_Text").AddComponent("SpriteText") as SpriteText;
			
			liteText.gameObject.layer = LayerMask.NameToLayer("HUD");
			liteText.renderer.material = Managers.EZGUI.defaultFontMaterial;
			liteText.SetCharacterSize(1f);
			liteText.CharacterSpacing = 1;
			
			liteText.text = "FREE";
			
			// The byte-style values become roughly (1, 0.933, 0.714).
			liteText.SetColor(new Color(255/255f, 238/255f, 182/255f));
			liteText.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
			liteText.SetAlignment(SpriteText.Alignment_Type.Center);
			liteText.transform.parent = logoSprite.transform;
			// This puts the label below and to the right of the logo centre; the 10-degree
			// rotation then tilts it.
			liteText.transform.localPosition = new Vector3(2.8f, -2.6f, -1);
			liteText.transform.Rotate(0, 0, 10);
			liteText.transform.localScale = Vector3.one;
		}
	}
		
	void OnEnable() {
		// Subscribing only while enabled means a disabled or destroyed menu gets no purchase
		// callbacks.
		MoneyManager.ProductPurchaseAttempted += OnProductPurchaseAttempted;
	}
	
	void OnDisable() {
		MoneyManager.ProductPurchaseAttempted -= OnProductPurchaseAttempted;
	}
	
	/// <summary>
	/// Only a successful AdFree purchase destroys the label. Once destroyed, liteText compares
	/// equal to null under Unity's equality, so the Hide calls in Enter are skipped.
	/// </summary>
	void OnProductPurchaseAttempted(IAPProduct product, bool success) {
		if (product == IAPProduct.AdFree && success && liteText != null) {
			Destroy(liteText.gameObject);
		}
	}
	
	/// <summary>
	/// A fromState of NONE marks the first entry after loading, so a boot is recorded only then.
	/// The rest of the method puts the panels and buttons into a known state before animating them
	/// in.
	/// </summary>
	public IEnumerator Enter(GameState fromState) {
		if (fromState == GameState.NONE) {
			Managers.Profile.Analytics_RecordBoot();
		}
		
		// Reset panels
		frontend.panelManager.BringInImmediate(MenuPanels.MainPanel);
		
		// Hide mode buttons and flags
		classicButton.gameObject.SetActive(false);
		challengeButton.gameObject.SetActive(false);
		optionsScript.Hide();
		
		// The zero scales keep these elements invisible until their BringIn or scale animations
		// grow them.
		logoSprite.transform.localScale = Vector3.zero;
		playButtonPanel.transform.localScale = Vector3.zero;
		optionsButtonPanel.transform.localScale = Vector3.zero;
		infoButtonPanel.transform.localScale = Vector3.zero;
		
		// Coming from boot or achievements, the doors close and the screen fades in. Coming from
		// pack selection, the 1.0f overload of CloseDoors is used with no fade.
		if (fromState == GameState.NONE || fromState == GameState.ACHIEVEMENTS) {
			frontend.CloseDoors();
			if (fromState == GameState.NONE) { // Slight delay, only from loading screen

				// This is the only yield in Enter. On boot the remaining setup runs 0.1 seconds
				// later; on every other entry it runs in the same frame as the call.
				yield return new WaitForSeconds(0.1f);
			}
			StartCoroutine(Managers.Gui.FadeIn(1.0f));
		}

		if (fromState == GameState.PACK_SELECT) {
			frontend.CloseDoors(1.0f);
		}

		if (BuildSettings.BuildVariant == HVBuildVariant.Lite) {
			// The logo button is fetched again on each entry. In Lite it opens the upsell until
			// the game is unlocked; after that its handler is cleared and the label is hidden.
			logoButton = logoSprite.GetComponent<UIButton3D>();		
			if (!Managers.Profile.IAP_GameUnlock_Unlocked_Get()) {
				logoButton.SetInputDelegate(LiteUpsellDelegate);
				if (liteText != null) {
					liteText.Hide(false);
				}
			} else {
				logoButton.SetInputDelegate(null);
				if (liteText != null) {
					liteText.Hide(true);
				}
			}
		}
		
		if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
			if (!Managers.Profile.IAP_AdFree_Get()) {
				if (liteText != null) {
					liteText.Hide(false);
				}
			} else {
				if (liteText != null) {
					liteText.Hide(true);
				}
			}
		}
		
		// Logo
		Enter_Logo();
		if (BuildSettings.BuildTarget == HVBuildTarget.Calmevan) {
			Enter_CalmevanLogos();
		}
		
		// Play button
		Enter_Play();
		
		// Options button and panel
		optionsButtonPanel.BringIn();
		
		
		// Info button
		infoButtonPanel.BringIn();
		
		// Language Selection
		languageSelectScript.BringIn();
		
		// Start diddly animations.
		mainMenuAnim.PlayAnim();
		
		// Unlock options button
		if ((BuildSettings.BuildVariant == HVBuildVariant.Lite && !Managers.Profile.IAP_GameUnlock_Unlocked_Get()) ||
			(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && !Managers.Profile.IAP_AdFree_Get())) {
			
			// Hiding with zero times before showing restarts the unlock button's show animation on
			// every entry while the purchase is still outstanding.
			optionsScript.HideLiteButton(0, 0);
			optionsScript.ShowLiteButton(0.5f, 1.5f);
		}
		
		// Analytics
		AnalyticsManager.State_Set(AnalyticsManager.AnalyticsState.MainMenu);
		
		// Banner
		AdvertManager.Banner_Show(AdvertManager.BannerAdType.CenterBottom);
		
		// Android buttons
		AndroidButtons_Set();
		
		// Input is enabled last, once all entry setup has started.
		Managers.Game.inputActive = true;
	}
	
	/// <summary>
	/// The path depends on toState. PACK_SELECT animates everything out, opens the doors, fades to
	/// white and waits 1 second, so the caller resumes after the fade. CREDITS closes the doors and
	/// hides the banner, ACHIEVEMENTS only hides the banner, and other states skip straight to the
	/// final dismiss.
	/// </summary>
	public IEnumerator Exit(GameState toState) {
		optionsScript.Hide();
		languageSelectScript.Dismiss();
		languageSelectScript.HideFlags();
		mainMenuAnim.StopAnim();
		
		if (toState == GameState.PACK_SELECT) {
			Exit_Logo();
			Exit_Play();
			// The mode buttons are scaled to zero even if they were never shown; Enter already
			// deactivated them.
			Exit_Modes();
			
			// Options button and panel
			optionsButtonPanel.Dismiss();
							
			// Info button
			infoButtonPanel.Dismiss();
			
			// Lite
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
				optionsScript.HideLiteButton(0.5f, 0);
			}
			if (BuildSettings.BuildTarget == HVBuildTarget.Calmevan) {
				Exit_CalmevanLogos();
			}
			frontend.OpenDoors();
			StartCoroutine(Managers.Gui.FadeOut(1.0f, Color.white));
			// The wait matches the 1.0-second fade started just above.
			yield return new WaitForSeconds(1.0f);
		} else if (toState == GameState.CREDITS) {
			frontend.CloseDoors();
			AdvertManager.Banner_Hide();
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
				optionsScript.HideLiteButton(0, 0);
			}
		} else if (toState == GameState.ACHIEVEMENTS) {
			AdvertManager.Banner_Hide();
		}
			
		// This runs for every toState, after any wait.
		frontend.panelManager.DismissImmediate();
	}
	
	void Enter_Logo() {
		logoSprite.transform.localScale = Vector3.zero;
		logoSprite.SetColor(new Color(1, 1, 1, 0));
		// The logo starts transparent at zero scale. After a 0.2-second delay it springs to full
		// size over 0.6 seconds while its alpha fades in over 0.5 seconds.
		AnimateScale.Do(logoSprite.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.spring, 0.6f, 0.2f);
		FadeSpriteAlpha.Do(logoSprite, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, 0.5f, 0.2f);
	}
	void Exit_Logo() {
		// Scaling out starts after 0.1 seconds and takes 0.3, ending at 0.4; the fade starts at
		// 0.2 and also ends at 0.4.
		AnimateScale.Do(logoSprite.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.cubicIn, 0.3f, 0.1f);
		FadeSpriteAlpha.Do(logoSprite, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 0.2f, 0.2f);
	}

	void Enter_CalmevanLogos() {
		if (calmevanLogos != null) {
			// Every sprite under the prefab is fetched, so logos added as children fade together.
			SpriteRoot[] calmevanSprites = calmevanLogos.GetComponentsInChildren<SpriteRoot>();
			for (int i = 0; i < calmevanSprites.Length; i++) {
				calmevanSprites[i].SetColor(new Color(1, 1, 1, 0));
				FadeSpriteAlpha.Do(calmevanSprites[i], EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), EZAnimation.linear, 0.6f, 0.2f);
			}
		}
	}
	void Exit_CalmevanLogos() {
		if (calmevanLogos != null) {
			SpriteRoot[] calmevanSprites = calmevanLogos.GetComponentsInChildren<SpriteRoot>();
			for (int i = 0; i < calmevanSprites.Length; i++) {
				FadeSpriteAlpha.Do(calmevanSprites[i], EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 0.5f, 0.2f);
			}
		}
	}
	
	void Enter_Play() {
		playButtonPanel.BringIn();
	}
	void Exit_Play() {
		playButtonPanel.Dismiss();
	}
	
	void Enter_Modes() {
		// The buttons are reactivated because Enter deactivated them. They start at zero scale and
		// a -1 degree tilt for the rocking motion.
		classicButton.gameObject.SetActive(true);
		challengeButton.gameObject.SetActive(true);
		classicButton.transform.localScale = Vector3.zero;
		challengeButton.transform.localScale = Vector3.zero;
		classicButton.transform.rotation = Quaternion.Euler(0, 0, -1);
		challengeButton.transform.rotation = Quaternion.Euler(0, 0, -1);
		AnimateScale.Do(classicButton.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.circOut, 0.5f, 0f, null,
			delegate(EZAnimation anim) {
				AnimateRotation r = AnimateRotation.Do(classicButton.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -1), new Vector3(0, 0, 1), EZAnimation.sinusInOut, -0.6f);
				r.pingPong = true;
			}
		);
		AnimateScale.Do(challengeButton.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.circOut, 0.5f, 0f, null,
			delegate(EZAnimation anim) {
				AnimateRotation r = AnimateRotation.Do(challengeButton.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0, 0, -1), new Vector3(0, 0, 1), EZAnimation.sinusInOut, -0.6f);
				r.pingPong = true;
			}
		);
		// Handlers are set only when the buttons appear, which is only on the blitz path of the
		// play button.
		classicButton.SetInputDelegate(ClassicButtonDelegate);
		challengeButton.SetInputDelegate(ChallengeButtonDelegate);
	}

	void Exit_Modes() {
		AnimateScale.Do(classicButton.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.circOut, 0.5f, 0f);
		AnimateScale.Do(challengeButton.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.circOut, 0.5f, 0f);
	}

	// Position UI based on screen size. 
	void PositionUIForScreenWidth() {
		// Determine position of left and right corners of screen
		Vector3 leftCorner = GameObject.Find("Bottom_Left_Slot1").transform.position;
		Vector3 rightCorner = GameObject.Find("Bottom_Right_Slot1").transform.position;
		
		// Move options button
		Vector3 optionsPos = optionsButtonPanel.transform.localPosition;
		// The options button is pinned 0.1 units left of the bottom-left anchor's x, and its panel
		// sits one unit along +z from the button's world position.
		optionsPos.x = leftCorner.x - 0.1f;
		optionsButtonPanel.transform.localPosition = optionsPos;
		optionsPanel.transform.position = optionsButtonPanel.transform.position + Vector3.forward;
		
		// Move info button
		Vector3 infoPos = infoButtonPanel.transform.localPosition;
		// Likewise, the info button sits 0.1 units right of the bottom-right anchor's x.
		infoPos.x = rightCorner.x + 0.1f;
		infoButtonPanel.transform.localPosition = infoPos;
		
		// Move language button
		if (languageButtonGO.activeInHierarchy) {
			// Viewport (1,1,1) maps to the camera's top-right corner, so only its x is used to
			// push the language button to the right screen edge.
			Vector3 cameraTR = Camera.main.ViewportToWorldPoint(Vector3.one);
			languageButtonGO.transform.position = new Vector3(cameraTR.x, languageButtonGO.transform.position.y, languageButtonGO.transform.position.z);
		}
		
		// Move logos to the top left. Move the buttons down.
		if (BuildSettings.BuildTarget == HVBuildTarget.Calmevan && calmevanLogos != null) {
			Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0));
			Vector3 center = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
			// The logos get the offset from screen centre to top-left, with z forced to -2. For
			// example, a top-left of (-5, 3) and a centre of (0, 0) give (-5, 3, -2).
			Vector3 center_tl = topLeft - center;
			center_tl.z = -2;
			calmevanLogos.transform.localPosition = center_tl;
			// The play panel and logo button each move down one unit to clear the logos.
			playButtonPanel.transform.Translate(Vector3.down);
			logoButton.transform.Translate(Vector3.down);
		}
	}
	
	void PositionUIForAds() {
		// The central logo and play panel rise by 30% of the ad height, while the bottom-corner
		// controls rise by the full height. For example, an adHeight of 2 gives rises of 0.6 and 2
		// world units.
		logoSprite.transform.Translate(0, AdvertManager.adHeight * 0.3f, 0, Space.World);
		playButtonPanel.transform.Translate(0, AdvertManager.adHeight * 0.3f, 0, Space.World);
		optionsButtonPanel.transform.Translate(0, AdvertManager.adHeight, 0, Space.World);
		optionsPanel.transform.Translate(0, AdvertManager.adHeight, 0, Space.World);
		infoButtonPanel.transform.Translate(0, AdvertManager.adHeight, 0, Space.World);
	}
	
	#region UIButton Delegates
	void PlayButtonDelegate(ref POINTER_INFO ptr) {
		// Every handler here acts only on TAP events.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Managers.Gui.PlayForwardButtonPress();
			// Without blitz, the doors sound plays and the menu goes straight to pack selection.
			// With blitz, the play panel is swapped for the mode buttons and the state is left
			// unchanged.
			if (BuildSettings.BuildBlitz != HVBuildBlitz.Include) {
				Managers.Audio.PlaySound((AudioClip) ResourceManager.frontendBundle.RetrieveAsset("sfx_frontend_doorsOpen"));
				Managers.Game.SetState(GameState.PACK_SELECT);
			} else {
				Exit_Play();
				Enter_Modes();
			}
		}
	}
	
	void InfoButtonDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Managers.Gui.PlayForwardButtonPress();
			Managers.Game.SetState(GameState.CREDITS);
		}
	}
	
	void LiteUpsellDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.MainMenuLogo);
		}
	}
	
	void CyveDexButtonDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			WWWManager.OpenURL("http://content.portal.example/mobile/index.html?gid=bag");
		}
	}

	void ChallengeButtonDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			Managers.Gui.PlayForwardButtonPress();
			AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.Challenge);
			// The frenzy pack is assigned before the state change, so gameplay starts with that
			// pack.
			Managers.Game.currentShiftPack = Managers.Game.frenzyPack;
			Managers.Game.SetState(GameState.GAMEPLAY);
		}
	}
	
	void ClassicButtonDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.Classic);
			// This follows the same path as the non-blitz play button, plus a Classic analytics
			// event.
			Managers.Audio.PlaySound((AudioClip) ResourceManager.frontendBundle.RetrieveAsset("sfx_frontend_doorsOpen"));
			Managers.Game.SetState(GameState.PACK_SELECT);
		}
	}
	#endregion
	
	#region Android
	/// <summary>
	/// Enter calls this on each entry to register the quit popup as the handler for the Android
	/// buttons.
	/// </summary>
	public void AndroidButtons_Set() {
		DeviceManager.Android_Buttons_Set(PopupCatalog.Popup_Quit);
	}
	#endregion
}
