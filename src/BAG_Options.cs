/*
 * Runs a main-menu options panel that expands into a column of buttons going up and a row of two
 * going right, then collapses back. Start creates buttons from prefabs for the current platform
 * and build. It wires the tap handlers, stacks every button at the panel origin fully transparent,
 * and switches off buttons that the build does not use. OptionsButtonDelegate switches between
 * Show and Hide using optionsExpanded. Show slides the included buttons out and fades them in, and
 * Hide sends them back to zero and fades them out. A separate upsell button slides down while the
 * panel is open and back up when it closes, and a successful ad-free purchase removes it at once.
 */
using UnityEngine;

public class BAG_Options : MonoBehaviour {
	
	public PackedSprite optionsButtonIcon;
	
	public UIButton soundButton;
	public PackedSprite soundToggleIcon;					//Sound button
	
	public UIButton trailerButton;
	public PackedSprite trailerIcon;						//Trailer button
	
	public UIButton feedbackButton;
	public PackedSprite feedbackIcon;						//Feedback button
	/// <summary>
	/// Created in Start and checked in FeedbackButtonDelegate. OnApplicationPause also notifies it
	/// when the app resumes.
	/// </summary>
	private ButtonSpamProtector feedbackBSP;
	
	public UIButton referralButton;
	public PackedSprite referralIcon;						//Referral button
	private ButtonSpamProtector referralBSP;

	public GameObject gameCenterButtonPrefab;
	public GameObject skynetButtonPrefab;
	public GameObject openFeintButtonPrefab;
	public GameObject achievementsButtonPrefab;
	public GameObject purchaseRefreshButtonPrefab;
	
	/// <summary>
	/// Stays null when the primary social platform matches none of the three prefabs, so every use
	/// is null-checked.
	/// </summary>
	private UIButton socialGamingButton;					//Social gaming dashboard button
	private PackedSprite socialGamingIcon;					//Social gaming dashboard icon

	/// <summary>
	/// Stays null for the one build combination that InitAchievementsButton skips.
	/// </summary>
	private UIButton achievementsButton;                    //Achievement button
	private PackedSprite achievementsIcon;                  //Achievemnt icon

	/// <summary>
	/// Only created on two build targets; null everywhere else.
	/// </summary>
	private UIButton purchaseRefreshButton;					//Purchase refresh button
	private SpriteRoot purchaseRefreshIcon;					//Purchase refresh icon

	public GameObject liteUpsellButtonPrefab;
	public GameObject adFreeUpsellButtonPrefab;
	/// <summary>
	/// Only created for a Lite or AdUnlock build that is still unpurchased. When it is null,
	/// ShowLiteButton and HideLiteButton return early.
	/// </summary>
	private UIButton3D liteUpsellButton;
	/// <summary>
	/// The show position is where the button spawns, and the hide position is the same point 4
	/// units lower on y.
	/// </summary>
	private Vector3 liteUpsellShowPos;
	private Vector3 liteUpsellHidePos;
	/// <summary>
	/// Holds the upsell animation that is running, so the next show or hide can stop it first
	/// instead of letting two animations pull the button against each other.
	/// </summary>
	private AnimatePosition liteUpsellAnim;

	/// <summary>
	/// Guards Show and Hide so that repeated calls don't stack rotations or replay the animations.
	/// </summary>
	private bool optionsExpanded;
	/// <summary>
	/// Show reads these flags to decide which buttons slide out; the Use methods below change the
	/// trailer, feedback and referral flags.
	/// </summary>
	private bool useSoundButton = true;
	private bool useTrailerButton = true;
    private bool useAchievementsButton = true;
	private bool useSocialGamingButton = true;
	private bool useFeedbackButton = true;
	private bool useReferralButton = true;
	/// <summary>
	/// Collected once in Start, after the Init calls, so it also includes the sprites of the
	/// buttons created there.
	/// </summary>
	private SpriteRoot[] panelSprites;
	
	void Start()
	{
		// Must run before GetComponentsInChildren below, so that the created buttons are parented
		// here and get made transparent with the rest.
		InitSocialGamingButton();
		InitAchievementsButton();
		InitPurchaseRefreshButton();
		
		//Set up correct trailer link icon
		if(BuildSettings.BuildLanguage == HVBuildLanguage.Chinese) {
			// SetState picks the icon frame; Chinese builds get frame 1 and all others get frame
			// 0.
			trailerIcon.SetState(1); //link to the video site
		} else {
			trailerIcon.SetState(0); //show the trailer
		}
		
		trailerButton.SetInputDelegate(TrailerButtonDelegate);
		soundButton.SetInputDelegate(SfxButtonDelegate);
		feedbackButton.SetInputDelegate(FeedbackButtonDelegate);
		referralButton.SetInputDelegate(ReferralButtonDelegate);
		// Both protectors use the same arguments, so feedback and referral taps are throttled
		// alike.
		feedbackBSP = new ButtonSpamProtector(1f, false);
		referralBSP = new ButtonSpamProtector(1f, false);
		
		//Make sure all the buttons are at 0,0,0
		trailerButton.transform.localPosition = Vector3.zero;
		soundButton.transform.localPosition = Vector3.zero;
		feedbackButton.transform.localPosition = Vector3.zero;
		referralButton.transform.localPosition = Vector3.zero;
		if (socialGamingButton != null)
			socialGamingButton.transform.localPosition = Vector3.zero;
        if(achievementsButton != null)
            achievementsButton.transform.localPosition = Vector3.zero;
		if (purchaseRefreshButton != null)
			purchaseRefreshButton.transform.localPosition = Vector3.zero;
		
		// Makes every sprite and text under the panel fully transparent, so the closed panel is
		// invisible and Show can fade each button in from alpha 0.
		panelSprites = GetComponentsInChildren<SpriteRoot>();
		for(int i = 0; i < panelSprites.Length; i++)
		{
			panelSprites[i].Color = new Color(1f, 1f, 1f, 0f);
		}
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		for(int i = 0; i < texts.Length; i++)
		{
			texts[i].Color = new Color(1f, 1f, 1f, 0f);
		}
		
		// Hiding a button here also clears its use flag, so Show never slides it out.
		if(BuildSettings.BuildTarget == HVBuildTarget.Fuhu || BuildSettings.BuildTarget == HVBuildTarget.ToysRUs)
		{
			UseTrailerButton(false);
			UseFeedbackButton(false);
		}
		
		if(BuildSettings.BuildTarget == HVBuildTarget.Fuhu || BuildSettings.BuildTarget == HVBuildTarget.ToysRUs
				|| BuildSettings.BuildTarget == HVBuildTarget.ChinaMobile || BuildSettings.BuildTarget == HVBuildTarget.Incross)
		{
			UseReferralButton(false);
		}

		// && binds tighter than ||. The upsell appears for a Lite build without the game unlock,
		// or for an AdUnlock build without ad-free.
		if(BuildSettings.BuildVariant == HVBuildVariant.Lite && !Managers.Profile.IAP_GameUnlock_Unlocked_Get()
			|| BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && !Managers.Profile.IAP_AdFree_Get())
		{
			InitLiteUpsellButton();
		}

		optionsExpanded = false;
	}

	void OnApplicationPause(bool pPaused)
	{
		// Runs only on resume, when pPaused is false. The null check covers a pause callback that
		// arrives before Start has created the protectors.
		if(!pPaused && feedbackBSP != null && referralBSP != null)
		{
			feedbackBSP.Event_Resume();
			referralBSP.Event_Resume();
		}
	}
	
	void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
		// calling this component while it is disabled.
		MoneyManager.ProductPurchaseAttempted += OnProductPurchaseAttempted;
	}

	void OnDisable()
	{
		MoneyManager.ProductPurchaseAttempted -= OnProductPurchaseAttempted;
	}
	
	void InitSocialGamingButton()
	{
		// At most one prefab is created. Only the first kind reads an icon, from child 0; the
		// other two leave the icon null, so its fades are skipped.
		if (SocialGamingManager.PrimaryPlatform == SocialGamingManager.SocialPlatform.GameCenter) {
			GameObject go = Instantiate(gameCenterButtonPrefab) as GameObject;
			go.transform.parent = this.transform;
			socialGamingButton = go.GetComponent<UIButton>();
			socialGamingIcon = go.transform.GetChild(0).GetComponent<PackedSprite>();
			socialGamingButton.SetInputDelegate(SocialGamingButtonDelegate);
		} else if (SocialGamingManager.PrimaryPlatform == SocialGamingManager.SocialPlatform.SkyNet) {
			GameObject go = Instantiate(skynetButtonPrefab) as GameObject;
			go.transform.parent = this.transform;
			socialGamingButton = go.GetComponent<UIButton>();
			socialGamingIcon = null;
			socialGamingButton.SetInputDelegate(SocialGamingButtonDelegate);
		} else if (SocialGamingManager.PrimaryPlatform == SocialGamingManager.SocialPlatform.OpenFeint) {
			GameObject go = Instantiate(openFeintButtonPrefab) as GameObject;
			go.transform.parent = this.transform;
			socialGamingButton = go.GetComponent<UIButton>();
			socialGamingIcon = null;
			socialGamingButton.SetInputDelegate(SocialGamingButtonDelegate);
		}
	}

	void InitAchievementsButton()
	{
		// This build combination gets no achievements button, and achievementsButton stays null.
		if (BuildSettings.BuildTarget == HVBuildTarget.Fuhu && BuildSettings.BuildVariant == HVBuildVariant.Lite)
			return;

		GameObject go = Instantiate(achievementsButtonPrefab) as GameObject;
        go.transform.parent = this.transform;
		achievementsButton = go.GetComponent<UIButton>();
		achievementsIcon = go.transform.GetChild(0).GetComponent<PackedSprite>();
		achievementsButton.SetInputDelegate(AchievementsButtonDelegate);
	}

	void InitLiteUpsellButton()
	{
		// go stays null for any other variant, but Start only calls this method for Lite and
		// AdUnlock.
		GameObject go = null;
		if(BuildSettings.BuildVariant == HVBuildVariant.Lite)
		{
			go = Instantiate(liteUpsellButtonPrefab) as GameObject;
		}
		else if(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
		{
			go = Instantiate(adFreeUpsellButtonPrefab) as GameObject;
		}
		
		// Puts the whole prefab hierarchy on the HUD layer, not just the root object.
		Util.SetLayerRecursively(go, LayerMask.NameToLayer("HUD"));
		
		liteUpsellButton = go.GetComponentInChildren<UIButton3D>();
		// Reparenting to the panel's parent keeps the button outside panelSprites and out of the
		// panel's fades. It is placed at x 0, at the panel's own y, and at z -2.
		liteUpsellButton.transform.parent = this.transform.parent;
		liteUpsellButton.transform.localPosition = new Vector3(0, this.transform.localPosition.y, -2f);
		liteUpsellButton.SetInputDelegate(LiteButtonDelegate);
		// Example: if the panel sits at y -3, the show position is (0, -3, -2) and the hide
		// position is (0, -7, -2).
		liteUpsellShowPos = liteUpsellHidePos = liteUpsellButton.transform.localPosition;
		liteUpsellHidePos.y -= 4;
		// The button starts hidden, moved 4 units down along its own axes.
		liteUpsellButton.transform.Translate(0, -4, 0);
	}

	void InitPurchaseRefreshButton()
	{
        // The restore-purchases button exists only on these two targets.
        if (BuildSettings.BuildTarget == HVBuildTarget.StandAloneMac || BuildSettings.BuildTarget == HVBuildTarget.iOSUniversal)
        {
            GameObject go = Instantiate(purchaseRefreshButtonPrefab) as GameObject;
            go.transform.parent = this.transform;
            purchaseRefreshButton = go.GetComponent<UIButton>();
            purchaseRefreshIcon = go.transform.GetChild(0).GetComponent<SpriteRoot>();
            purchaseRefreshButton.SetInputDelegate(PurchaseRefreshButtonDelegate);
        }
	}

	/// <summary>
	/// Sets the flag, blocks input and hides both the button and its icon. Hide still animates
	/// these buttons later, but they stay hidden.
	/// </summary>
	void UseTrailerButton(bool pUseButton)
	{
		useTrailerButton = pUseButton;
		trailerButton.controlIsEnabled = pUseButton;
		trailerButton.Hide(!pUseButton);
		trailerIcon.Hide(!pUseButton);
	}
	
	void UseFeedbackButton(bool pUseButton)
	{
		useFeedbackButton = pUseButton;
		feedbackButton.controlIsEnabled = pUseButton;
		feedbackButton.Hide(!pUseButton);
		feedbackIcon.Hide(!pUseButton);
	}
	
	void UseReferralButton(bool pUseButton)
	{
		useReferralButton = pUseButton;
		referralButton.controlIsEnabled = pUseButton;
		referralButton.Hide(!pUseButton);
		referralIcon.Hide(!pUseButton);
	}
	
	public void Show()
	{
		// The panel only opens if it is currently closed.
		if(!optionsExpanded)
		{	
			Managers.Gui.PlayForwardButtonPress();
			// Unlike Hide, this does not check the purchase state; HideLiteButton simply returns
			// if no upsell button was made.
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
				HideLiteButton(0.5f, 0);
			
			// Frame 0 means sound on and frame 1 means muted, the same mapping SfxButtonDelegate
			// uses.
			if(Settings.Audio.sfxEnabled) {
				soundToggleIcon.SetState(0);
			} else {
				soundToggleIcon.SetState(1);
			}
			
			// Makes each panel sprite renderable again; its alpha stays at 0 until the fades below
			// run.
			for(int i = 0; i < panelSprites.Length ; i++)
			{
				panelSprites[i].Hide(false);
			}
	
			// Turns the options icon by 180 degrees relative to where it is; Hide turns it back by
			// the same amount.
			AnimateRotation.Do(optionsButtonIcon.gameObject, EZAnimation.ANIM_MODE.By,	  Vector3.forward * 180f
						, EZAnimation.linear, 0.2f, 0.0f);
			
			// Each included button in the column takes the next slot, 2.5 units further up. With
			// all of them included: sound at 2.5, trailer 5, refresh 7.5, achievements 10, social
			// 12.5. Without trailer and refresh, achievements moves down to 5.
			float distanceMoved = 2.5f;

			if(useSoundButton)
			{
				soundButton.controlIsEnabled = true;
				AnimatePosition.Do(soundButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.up * distanceMoved
							, EZAnimation.quadraticOut, 0.2f , 0);			
				FadeSpriteAlpha.Do(soundButton, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f , 0);
				FadeSpriteAlpha.Do(soundToggleIcon, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f, 0);
				distanceMoved += 2.5f;
			}
			
			if(useTrailerButton)
			{
				trailerButton.controlIsEnabled = true;
				AnimatePosition.Do(trailerButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.up * distanceMoved
							, EZAnimation.quadraticOut, 0.2f , 0);			
				FadeSpriteAlpha.Do(trailerButton, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f , 0);
				FadeSpriteAlpha.Do(trailerIcon, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f, 0);
				distanceMoved += 2.5f;
			}

			if (purchaseRefreshButton != null)
			{
				purchaseRefreshButton.controlIsEnabled = true;
				AnimatePosition.Do(purchaseRefreshButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.up * distanceMoved
							, EZAnimation.quadraticOut, 0.2f , 0);			
				FadeSpriteAlpha.Do(purchaseRefreshButton, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f , 0);
				FadeSpriteAlpha.Do(purchaseRefreshIcon, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f, 0);
				distanceMoved += 2.5f;
			}
			
            if(achievementsButton != null  && useAchievementsButton)
            {
                achievementsButton.controlIsEnabled = true;
                AnimatePosition.Do(achievementsButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.up * distanceMoved
                            , EZAnimation.quadraticOut, 0.2f , 0);				
                FadeSpriteAlpha.Do(achievementsButton, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
                            , EZAnimation.linear, 0.2f , 0);
                if(achievementsIcon != null)
                {
                    FadeSpriteAlpha.Do(achievementsIcon, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
                                , EZAnimation.linear, 0.2f, 0);
                }
                distanceMoved += 2.5f;
            }
			
			// The last slot in the column, so distanceMoved is not raised after it.
			if(socialGamingButton != null && useSocialGamingButton)
			{
				socialGamingButton.controlIsEnabled = true;
				AnimatePosition.Do(socialGamingButton.gameObject, EZAnimation.ANIM_MODE.To,
                                   Vector3.up * distanceMoved, EZAnimation.quadraticOut, 0.2f, 0);
				FadeSpriteAlpha.Do(socialGamingButton, EZAnimation.ANIM_MODE.FromTo,
                                   new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 0.2f, 0);
				if(socialGamingIcon != null)
				{
					FadeSpriteAlpha.Do(socialGamingIcon, EZAnimation.ANIM_MODE.FromTo,
                                       new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 0.2f, 0);
				}
			}
			
			// Feedback and referral go right to fixed spots, 2.5 and 5, and do not depend on the
			// column.
			if(useFeedbackButton)
			{
				feedbackButton.controlIsEnabled = true;
				AnimatePosition.Do(feedbackButton.gameObject, EZAnimation.ANIM_MODE.To,	 Vector3.right * 2.5f
							, EZAnimation.quadraticOut, 0.2f , 0);
				FadeSpriteAlpha.Do(feedbackButton, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f , 0);
				FadeSpriteAlpha.Do(feedbackIcon, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f, 0);
			}
			
			if(useReferralButton)
			{
				referralButton.controlIsEnabled = true;
				AnimatePosition.Do(referralButton.gameObject, EZAnimation.ANIM_MODE.To,	 Vector3.right * 5
							, EZAnimation.quadraticOut, 0.2f , 0);
				FadeSpriteAlpha.Do(referralButton, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f , 0);
				FadeSpriteAlpha.Do(referralIcon, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1)
							, EZAnimation.linear, 0.2f, 0);
			}
			
			optionsExpanded = true;
		}
	}

	public void Hide()
	{
		// The panel only closes if it is currently open.
		if(optionsExpanded)
		{	
			Managers.Gui.PlayBackwardButtonPress();
			// Re-checks the purchase state, so after a purchase made while the panel was open the
			// upsell stays hidden.
			if(BuildSettings.BuildVariant == HVBuildVariant.Lite && !Managers.Profile.IAP_GameUnlock_Unlocked_Get()
				|| BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && !Managers.Profile.IAP_AdFree_Get())
				ShowLiteButton(0.5f, 0);
			
			AnimateRotation.Do(optionsButtonIcon.gameObject, EZAnimation.ANIM_MODE.By,	  Vector3.back * 180f
						, EZAnimation.linear, 0.2f, 0.0f);
			
			// Input is switched off before the collapse animation, so taps during the slide back
			// are ignored. Unlike Show, this ignores the use flags and sends every existing button
			// home.
			if(socialGamingButton != null)
			{
				socialGamingButton.controlIsEnabled = false;
				AnimatePosition.Do(socialGamingButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.zero
							, EZAnimation.quadraticOut, 0.2f , 0);
				FadeSpriteAlpha.Do(socialGamingButton, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
							, EZAnimation.linear, 0.2f, 0);
				if(socialGamingIcon != null)
				{
					FadeSpriteAlpha.Do(socialGamingIcon, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
								, EZAnimation.linear, 0.2f, 0);
				}
			}

			if(achievementsButton != null)
			{
				achievementsButton.controlIsEnabled = false;
				AnimatePosition.Do(achievementsButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.zero
							, EZAnimation.quadraticOut, 0.2f , 0);
				FadeSpriteAlpha.Do(achievementsButton, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
							, EZAnimation.linear, 0.2f, 0);
				if(achievementsIcon != null)
				{
					FadeSpriteAlpha.Do(achievementsIcon, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
								, EZAnimation.linear, 0.2f, 0);
				}
			}

			if(purchaseRefreshButton != null)
			{
				purchaseRefreshButton.controlIsEnabled = false;
				AnimatePosition.Do(purchaseRefreshButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.zero
							, EZAnimation.quadraticOut, 0.2f , 0);
				FadeSpriteAlpha.Do(purchaseRefreshButton, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
							, EZAnimation.linear, 0.2f, 0);
				FadeSpriteAlpha.Do(purchaseRefreshIcon, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
							, EZAnimation.linear, 0.2f, 0);
			}

			// The four buttons that always exist are collapsed unconditionally.
			trailerButton.controlIsEnabled = false;
			AnimatePosition.Do(trailerButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.zero
						, EZAnimation.quadraticOut, 0.2f , 0);
			FadeSpriteAlpha.Do(trailerButton, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			FadeSpriteAlpha.Do(trailerIcon, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			
			soundButton.controlIsEnabled = false;
			AnimatePosition.Do(soundButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.zero
						, EZAnimation.quadraticOut, 0.2f , 0);
			FadeSpriteAlpha.Do(soundButton, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			FadeSpriteAlpha.Do(soundToggleIcon, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			
			referralButton.controlIsEnabled = false;
			AnimatePosition.Do(referralButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.zero
						, EZAnimation.quadraticOut, 0.2f , 0);
			FadeSpriteAlpha.Do(referralButton, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			FadeSpriteAlpha.Do(referralIcon, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			
			feedbackButton.controlIsEnabled = false;
			AnimatePosition.Do(feedbackButton.gameObject, EZAnimation.ANIM_MODE.To,	  Vector3.zero
						, EZAnimation.quadraticOut, 0.2f , 0);
			FadeSpriteAlpha.Do(feedbackButton, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			FadeSpriteAlpha.Do(feedbackIcon, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0)
						, EZAnimation.linear, 0.2f, 0);
			
			optionsExpanded = false;
		}
	}
	
	/// <summary>
	/// Any running upsell animation is stopped first. A duration and delay of zero snap the button
	/// into place; anything else animates with a quadratic ease-out.
	/// </summary>
	public void ShowLiteButton(float duration, float delay)
	{
		if(liteUpsellButton == null) { return; }
		if(liteUpsellAnim != null) { liteUpsellAnim.Stop(); liteUpsellAnim = null; }
		
		if(duration == 0 && delay == 0) { liteUpsellButton.transform.localPosition = liteUpsellShowPos; }
		else { liteUpsellAnim = AnimatePosition.Do(liteUpsellButton.gameObject, EZAnimation.ANIM_MODE.To,	liteUpsellShowPos
			, EZAnimation.quadraticOut, duration , delay); }
	}
	
	/// <summary>
	/// Mirrors ShowLiteButton but targets the hide position. Show calls it with 0.5 seconds and no
	/// delay.
	/// </summary>
	public void HideLiteButton( float duration, float delay )
	{
		if(liteUpsellButton == null) { return; }
		if(liteUpsellAnim != null) { liteUpsellAnim.Stop(); liteUpsellAnim = null; }
		
		if(duration == 0 && delay == 0) { liteUpsellButton.transform.localPosition = liteUpsellHidePos; }
		else { liteUpsellAnim = AnimatePosition.Do(liteUpsellButton.gameObject, EZAnimation.ANIM_MODE.To,	liteUpsellHidePos
			, EZAnimation.quadraticOut, duration, delay); }
	}

	private void OnProductPurchaseAttempted(IAPProduct product, bool success)
	{
		// Only a successful ad-free purchase snaps the upsell away at once; other products and
		// failed attempts leave it as it is.
		if(product == IAPProduct.AdFree && success) { HideLiteButton(0f, 0f); }
	}
	
	public void OptionsButtonDelegate(ref POINTER_INFO ptr)
	{
		// Reacts on PRESS rather than TAP like the other buttons, so the panel toggles the moment
		// the button goes down.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.Options);
			if(optionsExpanded)
			{
				Hide();
			} else {
				Show();
			}
		}
	}
	
	void SocialGamingButtonDelegate(ref POINTER_INFO ptr)
	{
		// Records the tap for analytics, then opens the social platform's dashboard.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.GameCenterMainMenu);
			SocialGamingManager.Dashboard_Show();
		}
	}
	
	void AchievementsButtonDelegate(ref POINTER_INFO ptr)
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Plays the forward press sound and switches the game into its achievements state.
            Managers.Gui.PlayForwardButtonPress();
            Managers.Game.SetState(GameState.ACHIEVEMENTS);
		}
	}

	void TrailerButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.Trailer);
			WWWManager.Trailer_Show();
		}
	}
	
	void SfxButtonDelegate(ref POINTER_INFO ptr)
	{

		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The icon and the analytics event read sfxEnabled after Mute runs, so both reflect
			// whatever state Mute leaves behind.
			Managers.Audio.Mute(Settings.Audio.sfxEnabled);
			soundToggleIcon.SetState(Settings.Audio.sfxEnabled ? 0 : 1);
			AnalyticsManager.ButtonEvent_Set(Settings.Audio.sfxEnabled ? AnalyticsManager.AnalyticsButtonEvent.SoundOn : AnalyticsManager.AnalyticsButtonEvent.SoundOff);
		}
	}
	
	void FeedbackButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Both checks must pass. Because of short-circuiting, ResumeCheck is not called when
			// TimeCheck fails.
			if(feedbackBSP.TimeCheck() && feedbackBSP.ResumeCheck()) {
				AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.FeedbackGeneral);
				WWWManager.Feedback_Show();
			}
		}
	}
	
	void ReferralButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(referralBSP.TimeCheck() && referralBSP.ResumeCheck()) {
				AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.Recommend);
				// One build target opens a fixed web address instead of the referral screen.
				if(BuildSettings.BuildTarget == HVBuildTarget.HumbleBundle)
				{
					WWWManager.OpenURL( "http://studio.example/ref/hb/" );
				}
				else
				{
					WWWManager.Referral_Show();
				}
			}
		}
	}

	private void LiteButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// This target goes straight to the lite upsell popup and skips the analytics call made
			// on other targets. There, the popup is chosen by variant, and the Lite popup is
			// tagged MainMenuLogo.
			if(BuildSettings.BuildTarget == HVBuildTarget.Incross)
			{
				PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.MainMenuButton);
			}
			else
			{
				AnalyticsManager.Lite_Set(AnalyticsManager.AnalyticsLite.MainMenuButton);
				if(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) { PopupCatalog.Popup_AdFree(); }
				else if(BuildSettings.BuildVariant == HVBuildVariant.Lite) { PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.MainMenuLogo); }
			}
		}
	}

	private void PurchaseRefreshButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Asks the money manager to restore earlier purchases; the purchase event handled
			// above may then hide the upsell.
			MoneyManager.RestorePurchases();
		}
	}
}
