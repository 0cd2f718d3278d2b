/*
 * Runs the end-of-shift results screen. Show first calls Setup to put every element in a hidden
 * starting state, then brings the panel in, animates the titles, mode icon and buttons, and waits
 * on a success or failure coroutine. On success the current star goal runs its tally with this
 * panel, followed by an optional high-score stamp and the medals sequence. On failure the panel
 * shows the failing condition's message and a visual matched to its goal type. Buttons scale in
 * disabled and are enabled by ActivateButtons at the end of either path, and their tap handlers
 * lead to level select, retry, next shift or leaderboards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setup and Show use the public scene references directly, so each must be assigned before Show
/// runs.
/// </summary>
public class BAG_Results : MonoBehaviour
{
	//	Used for translations
	private const string failureText = "GamePlay.Results.Fail.Title";
	/// <summary>
	/// Setup writes one of these keys into levelCompleteLabel's localiser: successText when the
	/// success flag is set and a current shift exists, otherwise failureText.
	/// </summary>
	private const string successText = "GamePlay.Results.Success.Title";
	
	public SpriteText shiftNameLabel;
	public SpriteText shiftNameLabelShadow;
	public SpriteText levelCompleteLabel;
	public Transform iconPosition;
	public Transform tallyPosition;
	public Sprite highScoreSprite;
	
	public GameObject starParent;
	/// <summary>
	/// starSprites, starFillSprites and starValueLabels are indexed in parallel by star index.
	/// AchieveStar uses starSprites.Length to decide whether a next label exists, and
	/// starThresholdPassed has three entries, so star indices run from 0 to 2.
	/// </summary>
	public PackedSprite[] starSprites;
	public PackedSprite[] starFillSprites;
	public SpriteText[] starValueLabels;
	public SpriteText failureLabel;
	
	public BAG_MedalsUI medalsComponent;
	
	public UIPanel levelSelectButtonPanel;
	public UIButton levelSelectButton;
	
	public UIPanel replayButtonPanel;
	public UIButton replayButton;

	public UIPanel nextButtonPanel;
	public UIButton nextButton;
	
	public UIPanel leaderboardButtonPanel;
	public UIButton leaderboardButton;

	public GameObject scoreLabelPrefab;
	public GameObject savedLabelPrefab;
	public GameObject destroyedLabelPrefab;
	public GameObject clockIconPrefab;
	public GameObject timeLabelPrefab;
	public GameObject bagCountPrefab;
	/// <summary>
	/// SparkleSequence addresses indices 0 through 5, so at least six sprites are needed.
	/// </summary>
	public PackedSprite[] sparkleSprites;
	
	/// <summary>
	/// Cached in Awake; Show calls BringIn on it.
	/// </summary>
	private UIPanel resultsPanel;
	
	/// <summary>
	/// Per-star guard so that AchieveStar animates and plays each star's sound at most once.
	/// </summary>
	bool[] starThresholdPassed;

	/// <summary>
	/// Target scale for the button spring animations. PositionUIForAds lowers it to 0.8 during
	/// Setup, and Setup runs before Show starts those animations.
	/// </summary>
	float buttonScale = 1f;
	
	/// <summary>
	/// Filled only on the success path of Setup, with the tally clone's child labels whose names
	/// contain "ScoreLabel". SetTallyValue writes the same text into each of them.
	/// </summary>
	SpriteText[] scoreLabels;
	
	/// <summary>
	/// Touch count from the previous frame. A drop from a positive count means a finger was lifted.
	/// </summary>
	int lastTouchCount;

	/// <summary>
	/// Stays null when no mode prefab matched the level type, and Show then skips the icon
	/// animation.
	/// </summary>
	PackedSprite modeIconSprite;
	
	Color backgroundColor;

	/// <summary>
	/// Caches the panel and creates the three per-star flags. The loop only restates bool's default
	/// of false.
	/// </summary>
	void Awake()
	{
		resultsPanel = GetComponent<UIPanel>();
		starThresholdPassed = new bool[3];
		for(int i = 0; i < starThresholdPassed.Length; i++)
			starThresholdPassed[i] = false;
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if(showingResults)
		{
			// Fires on a release. For example, 1 touch then 0 skips the tally, while 0 then 1 does
			// nothing.
			if(lastTouchCount > 0 && Input.touchCount < lastTouchCount)
			{
				Managers.Game.currentShift.starGoal.SkipTally();
			}
			
			// Stored every frame so that the next frame compares against it.
			lastTouchCount = Input.touchCount;
		}
	}

	/// <summary>
	/// Show passes its shiftSuccess argument as allowProgression. endShiftData is not read here.
	/// </summary>
	void Setup(bool allowProgression, ShiftData startShiftData, ShiftData endShiftData)
	{
		// Uses the shift's name as the localisation key for both the title and its shadow. If
		// there is no shift or no shiftData, the labels keep their previous text.
		if(Managers.Game.currentShift != null)
		{
			if(Managers.Game.currentShift.shiftData != null)
			{
				LanguageLocaliseSpriteTextValue l;
				l = shiftNameLabel.GetComponent<LanguageLocaliseSpriteTextValue>();
				l.key = Managers.Game.currentShift.shiftData.name;
				l.Refresh();
	
				l = shiftNameLabelShadow.GetComponent<LanguageLocaliseSpriteTextValue>();
				l.key = Managers.Game.currentShift.shiftData.name;
				l.Refresh();
			}
		}
		
		
		// Chooses the mode icon by level type. The three endless types share endlessTypePrefab,
		// and any other value leaves the prefab null so no icon is created.
		GameObject levelModeIconPrefab = null;
		if (Managers.Game.currentShift != null)
		{
			switch (Managers.Game.currentShift.levelType)
			{
				case LevelType.Standard:
				{
					levelModeIconPrefab = Settings.Gui.standardTypePrefab;
					break;
				}
				case LevelType.Rampage:
				{
					levelModeIconPrefab = Settings.Gui.rampageTypePrefab;
					break;
				}
				case LevelType.Puzzle:
				{
					levelModeIconPrefab = Settings.Gui.puzzleTypePrefab;
					break;
				}
				case LevelType.UltimateBagger:
				{
					levelModeIconPrefab = Settings.Gui.endlessTypePrefab;
					break;
				}
				case LevelType.EndlessRampage:
				{
					levelModeIconPrefab = Settings.Gui.endlessTypePrefab;
					break;
				}
				case LevelType.PowerSurge:
				{
					levelModeIconPrefab = Settings.Gui.endlessTypePrefab;
					break;
				}
			}
		}

		if (levelModeIconPrefab != null)
		{
			GameObject modeIconObject = Instantiate(levelModeIconPrefab, iconPosition.position, Quaternion.identity) as GameObject;
			modeIconObject.transform.localScale = Vector3.one;
			modeIconObject.transform.parent = this.transform;
			modeIconSprite = modeIconObject.GetComponent<PackedSprite>();
			Util.SetLayerRecursively(modeIconObject, "Overlay");
			// Draws the icon at 80% of its sprite size; for example, a 2 by 2 sprite becomes 1.6
			// by 1.6.
			modeIconSprite.SetSize(modeIconSprite.width * 0.8f, modeIconSprite.height * 0.8f);
		}
		
		
		//	Hide the Star Fill Sprites
		for(int i = 0; i < starFillSprites.Length; i++)
			starFillSprites[i].transform.localScale = Vector3.zero;
		
	    // The success path sets the title key, builds the tally label for the star mode and hides
	    // the failure label. Otherwise only the title switches to the failure key.
	    if(allowProgression && Managers.Game.currentShift != null)
		{
			//	Change the title text to success
			LanguageLocaliseSpriteTextValue levelSuccessText;
			levelSuccessText = levelCompleteLabel.GetComponent<LanguageLocaliseSpriteTextValue>();
			levelSuccessText.key = successText;
			levelSuccessText.Refresh();
			
			//	Get the right tally prefab based on the star goal type
			GameObject tallyLabelPrefab = null;
			// Maps the star mode to its tally prefab. A mode not listed here leaves
			// tallyLabelPrefab null.
			switch(Managers.Game.currentShift.scoringRules.starMode)
			{
				case StarMode.SCORE:
				{
					tallyLabelPrefab = scoreLabelPrefab;
					break;
				}
				case StarMode.SAVE:
				{
					tallyLabelPrefab = savedLabelPrefab;
					break;
				}
				case StarMode.DESTROY:
				{
					tallyLabelPrefab = destroyedLabelPrefab;
					break;
				}
				case StarMode.TIME:
				{
					tallyLabelPrefab = timeLabelPrefab;
					break;
				}
			}
		
			//	Instantiate the tally label
			GameObject clone = Instantiate(tallyLabelPrefab, tallyPosition.position, Quaternion.identity) as GameObject;
		    clone.transform.parent = this.transform;
			Util.SetLayerRecursively(clone, "Overlay");
			
			//	Find all the SpriteText components and store them in an array for easy access
			scoreLabels = new SpriteText[2];
			// Labels are taken in hierarchy order, and only two fit in the array.
			int labelCount = 0;
			foreach(SpriteText scoreLabel in clone.GetComponentsInChildren<SpriteText>())
			{
				if(scoreLabel.name.Contains("ScoreLabel"))
				{
					scoreLabels[labelCount] = scoreLabel;
					labelCount++;
				}
			}
			
			// Hidden on success; DoResultsScreenFailure fills in its text when the shift failed.
			failureLabel.Hide(true);
			
		}
		else
		{
			LanguageLocaliseSpriteTextValue l;
			l = levelCompleteLabel.GetComponent<LanguageLocaliseSpriteTextValue>();
			l.key = failureText;
			l.Refresh();
			
			
		}	
		
		// Kept at zero scale until DoResultsScreenSuccess stamps it in on a new high score.
		highScoreSprite.transform.localScale = Vector3.zero;

		if(Managers.Game.currentShift != null)
		{
			// Medals start from the pre-shift data so that ShowMedals can later animate toward
			// endShiftData.
			medalsComponent.Setup(startShiftData);
		}
		
		for(int i = 0; i < sparkleSprites.Length; i++)
		{
			// Sparkles start fully transparent so that SparkleFadeInOut can fade them in and out.
			Color transparentWhite = new Color(1f, 1f, 1f, 0f);
			sparkleSprites[i].SetColor(transparentWhite);
		}

		//	Hide the buttons
		levelSelectButtonPanel.transform.localScale = Vector3.zero;
		// Buttons start at zero scale; Show springs them up to buttonScale, or leaves them hidden
		// when it does not animate them.
		replayButtonPanel.transform.localScale = Vector3.zero;
		nextButtonPanel.transform.localScale = Vector3.zero;
		leaderboardButtonPanel.transform.localScale = Vector3.zero;

		// Horizontal button placement happens before the ad adjustment, which only shifts
		// positions vertically.
		PositionUIForScreenWidth();

		// Raises and shrinks the UI when a banner is already showing, or when an ad-supported
		// variant lacks the purchase that removes ads.
		if(AdvertManager.IsDisplayingBanner() || (BuildSettings.BuildVariant == HVBuildVariant.Lite && !Managers.Profile.IAP_GameUnlock_Unlocked_Get()) || (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && !Managers.Profile.IAP_AdFree_Get()))
		{
			PositionUIForAds();
		}
	}
	
	//	Open the Results panel, return all objects to their default state and start things off
	bool showingResults;
	/// <summary>
	/// Runs as a coroutine. It yields until the success or failure sequence finishes, including the
	/// tally and medals, so callers that yield on it resume only after the buttons are active.
	/// </summary>
	public IEnumerator Show(bool shiftSuccess, ShiftData startShiftData, ShiftData endShiftData)
	{
		Setup(shiftSuccess, startShiftData, endShiftData);

		// From here on, Update watches for touch releases and asks the star goal to skip its
		// tally.
		showingResults = true;
		
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
		{
			LiteManager.Banner_Show(false, new EZInputDelegate(LiteManager.LiteBannerDelegate_Results));
		}
		
		// Animations below read each element's current local position as its destination, so they
		// depend on Setup having already placed everything.
		resultsPanel.BringIn();
				
		//	Animate the level title backwards into position
		AnimatePosition.Do(shiftNameLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, shiftNameLabel.transform.localPosition + (Vector3.right * 4f), shiftNameLabel.transform.localPosition, EZAnimation.backOut, .5f, 0);
		// Each title slides in from 4 units to its right over 0.5 s, ending where it already sits.
		AnimatePosition.Do(shiftNameLabelShadow.gameObject, EZAnimation.ANIM_MODE.FromTo, shiftNameLabelShadow.transform.localPosition + (Vector3.right * 4f), shiftNameLabelShadow.transform.localPosition, EZAnimation.backOut, .5f, 0);
		//	Fade in the level title
		Color invisColor = shiftNameLabel.Color;
		invisColor.a = 0f;
		FadeText.Do(shiftNameLabel, EZAnimation.ANIM_MODE.FromTo, invisColor, shiftNameLabel.Color, EZAnimation.linear, .3f, 0);
		// The fade already received the original colour by value as its target, so clearing alpha
		// here only hides the label until the fade runs.
		shiftNameLabel.SetColor(invisColor);
		invisColor = shiftNameLabelShadow.Color;
		invisColor.a = 0f;
		FadeText.Do(shiftNameLabelShadow, EZAnimation.ANIM_MODE.FromTo, invisColor, shiftNameLabelShadow.Color, EZAnimation.linear, .3f, 0);
		shiftNameLabelShadow.SetColor(invisColor);
		
		//	Animate the level complete title forward into position
		AnimatePosition.Do(levelCompleteLabel.gameObject, EZAnimation.ANIM_MODE.FromTo, levelCompleteLabel.transform.localPosition + (Vector3.right * 4f), levelCompleteLabel.transform.localPosition, EZAnimation.circOut, .5f, 0.3f);
		//	Fade in the level complete title
		invisColor = levelCompleteLabel.Color;
		invisColor.a = 0f;
		FadeText.Do(levelCompleteLabel, EZAnimation.ANIM_MODE.FromTo, invisColor, levelCompleteLabel.Color, EZAnimation.linear, .3f, .3f);
		// This fade has a 0.3 s delay, so setting alpha to zero keeps the label invisible during
		// the wait.
		levelCompleteLabel.SetColor(invisColor);
		
		//	Animate the mode icon into position
		if(modeIconSprite != null)
		{
			AnimatePosition.Do(modeIconSprite.gameObject, EZAnimation.ANIM_MODE.FromTo, modeIconSprite.transform.localPosition + (Vector3.right * 4f), modeIconSprite.transform.localPosition, EZAnimation.backOut, .5f, 0);
			//	Fade in the mode icon
			invisColor = modeIconSprite.Color;
			invisColor.a = 0f;
			FadeSprite.Do(modeIconSprite, EZAnimation.ANIM_MODE.FromTo, invisColor, modeIconSprite.Color, EZAnimation.linear, .3f, 0);
			modeIconSprite.SetColor(invisColor);
		}
		
		

		//	Animate the level select buttons (back)
		AnimateScale.Do(levelSelectButtonPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one * buttonScale, EZAnimation.spring, .6f, 0);
		// Each button's tap handler is attached now, but input stays disabled until
		// ActivateButtons so that taps cannot interrupt the tally.
		levelSelectButton.SetInputDelegate(ShiftSelectButtonPressed);
		levelSelectButton.controlIsEnabled = false;
		
		//	Animate the replay buttons (restart)
		AnimateScale.Do(replayButtonPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one * buttonScale, EZAnimation.spring, .6f, 0);
		replayButton.SetInputDelegate(ResetButtonPressed);
		replayButton.controlIsEnabled = false;

		// Progression is allowed when the shift succeeded in a pack of more than one shift, or
		// whenever the pack reports the next shift unlocked, even after a failure.
		bool allowProgression = false;
		
		//	Animate the forward button if the score earned
		//	merits progression
		if(shiftSuccess && Managers.Game.currentShiftPack != null)
		{
			if(Managers.Game.currentShiftPack.shifts.Count > 1) //# of shifts in this pack
			{
				allowProgression = true;
			}
		}
		
		if (Managers.Game.currentShiftPack != null)
		{
			if (Managers.Game.currentShiftPack.IsNextShiftUnlocked())
			{
				allowProgression = true;
			}
		}
		
		// Without progression, the next button keeps the zero scale from Setup and so stays
		// invisible.
		if(allowProgression)
		{
			AnimateScale.Do(nextButtonPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one * buttonScale, EZAnimation.spring, .6f, 0);
			nextButton.SetInputDelegate(NextButtonPressed);
			nextButton.controlIsEnabled = false;
		}
		
		// The leaderboard button appears only for single-shift packs that have a non-empty
		// leaderboard ID while leaderboards are available. Its input enabling is not changed here.
		if(SocialGamingManager.Leaderboards_Available() && Managers.Game.currentShiftPack != null && Managers.Game.currentShiftPack.shifts.Count == 1 && SocialGamingManager.Leaderboards_LeaderboardIDFromPack(Managers.Game.currentShiftPack) != string.Empty)
		{
			AnimateScale.Do(leaderboardButtonPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one * buttonScale, EZAnimation.spring, .6f, 0);
			leaderboardButton.SetInputDelegate(LeaderboardButtonPressed);
		}

		// Shown for every variant; PositionUIForAds already reserved room only in the cases Setup
		// checked.
		AdvertManager.Banner_Show(AdvertManager.BannerAdType.CenterBottom);

		// Routes the device back button to LevelSelect while results are shown.
		AndroidButtons_Set();
		
		
		if(shiftSuccess)
		{
			yield return StartCoroutine(DoResultsScreenSuccess(startShiftData, endShiftData));
		}
		else
		{
			yield return StartCoroutine(DoResultsScreenFailure());
		}
	}
	/// <summary>
	/// Success sequence: overlay and sparkles start without waiting, then the star labels, tally,
	/// high-score stamp and medals run in order, and buttons are enabled last.
	/// </summary>
	IEnumerator DoResultsScreenSuccess(ShiftData startShiftData, ShiftData endShiftData )
	{
		BAG_StarGoal starGoal = Managers.Game.currentShift.starGoal;
		
		backgroundColor = new Color(.3098f, .7569f, .9294f, .5882f);
		// Started but not yielded on, so the overlay fades in alongside the rest of the sequence.
		StartCoroutine(Managers.Gui.ShowPanelOverlay(.5f, backgroundColor));

		// Only schedules delayed fades and returns immediately.
		SparkleSequence();
		
		// Without a star goal, the tally, high score and medals are skipped, but the buttons are
		// still activated.
		if(starGoal != null)
		{
			// Each star label shows its goal's formatted threshold. All of them are then shrunk,
			// and only the first springs in; AchieveStar reveals each following one.
			for(int i = 0; i < starValueLabels.Length; i++)
				starValueLabels[i].Text = starGoal.GetFormattedStarValue(i);

			for(int i = 0; i < starValueLabels.Length; i++)
				starValueLabels[i].transform.localScale = Vector3.zero;

			AnimateScale.Do(starValueLabels[0].gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.spring, .3f, 0);

			// Nothing below runs until the star goal's tally coroutine ends.
			yield return StartCoroutine(starGoal.DoResultsPanelTally(this));
			
			bool newHighScore = false;
			
			// For the elapsed-time goal lower is better, and a starting record of 0 counts as
			// none. With a start of 60 and an end of 45 there is a new record; a start of 0 also
			// gives one; a start of 40 with an end of 45 does not. The exact type match sends
			// subclasses to the other branch.
			if(starGoal.GetType() == typeof(BAG_GoalTimeElapsed))
			{
				if(endShiftData.highScore < startShiftData.highScore || startShiftData.highScore == 0)
				{
					newHighScore = true;
				}
			}
			else
			{
				// For every other goal higher is better, and an equal score is not a new record.
				if(endShiftData.highScore > startShiftData.highScore)
				{
					newHighScore = true;
				}
			}
			
			if(newHighScore)
			{
				//	Stamp the high score sprite into place
				FadeSprite.Do(highScoreSprite, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.white, EZAnimation.linear, .2f, 0);
				// The stamp shrinks from 2x to 1.2x over 0.4 s. The shake and sound are delayed
				// 0.4 s to land with it, and the 0.5 s wait lets the stamp finish before the
				// medals start.
				AnimateScale.Do(highScoreSprite.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 2f, Vector3.one * 1.2f, EZAnimation.quinticIn, .4f, 0);

				Crash.Do(highScoreSprite.gameObject, Vector3.one * .2f, .2f, .4f);
				
				Managers.Audio.PlaySoundDelay((AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_ui_score_stamp"), .4f);
				
				yield return new WaitForSeconds(.5f);
			}
	
			yield return StartCoroutine(medalsComponent.ShowMedals(startShiftData, endShiftData));
		}
		
		ActivateButtons();
	}
	/// <summary>
	/// Failure sequence: overlay and sound, then either the failing condition's visual or the star
	/// goal's first threshold, and finally the buttons. Unlike the success path, this does not
	/// null-check starGoal.
	/// </summary>
	IEnumerator DoResultsScreenFailure()
	{
		BAG_StarGoal starGoal = Managers.Game.currentShift.starGoal;
		
		backgroundColor = new Color(.7058f, .1961f, .1412f, .92f);
		StartCoroutine(Managers.Gui.ShowPanelOverlay(.5f, backgroundColor));
		
		Managers.Audio.PlaySound((AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_level_fail"));

		//	If the end condition caused the failure, display the results accordingly	
		BAG_Goal endCondition = null;
		// This flag only mirrors whether failureCondition is set.
		bool endConditionCausedFailure = false;

		//	Check if a fail condition caused the failure
		if(Managers.Game.currentShift.failureCondition != null)
		{
			endCondition = Managers.Game.currentShift.failureCondition;
			endConditionCausedFailure = true;
		}
		
		// The star row is hidden and replaced by a visual placed at the star row's position,
		// chosen by the exact type of the failing condition.
		if(endConditionCausedFailure && endCondition != null)
		{
			starParent.SetActive(false);
			failureLabel.Text = endCondition.GetFailMessage();
			
			//	Change labels based on the end condition type
			if(endCondition.GetType() == typeof(BAG_GoalTimeLimit))
			{
				GameObject timeGO = Instantiate(clockIconPrefab, starParent.transform.position, Quaternion.identity) as GameObject;
				timeGO.transform.parent = this.transform;
				Util.SetLayerRecursively(timeGO, "Overlay");
			    // Includes inactive children, so every text in the clock prefab shows the time
			    // limit.
			    SpriteText[] spriteTexts = timeGO.GetComponentsInChildren<SpriteText>(true);
				for(int i = 0; i < spriteTexts.Length; i++)
				{
					spriteTexts[i].Text = ((BAG_GoalTimeLimit)endCondition).GetFormattedTimeLimit();
				}
			}
			else if(endCondition.GetType() == typeof(BAG_GoalDontBreakGrocery))
			{
				//	Turns out you can have one more strike than the maxBrokeGroceries number
				int strikeCount = ((BAG_GoalDontBreakGrocery)endCondition).maxBrokenGroceries + 1; 
				GameObject[] strikes = new GameObject[strikeCount];
				// Strikes are laid out 1.8 units apart starting at the star row. With
				// maxBrokenGroceries of 2 there are 3 strikes, at x offsets 0, 1.8 and 3.6, each
				// shown in sprite state 1.
				float xOffset = 0f;
				for(int i = 0; i < strikeCount; i++)
				{
					Vector3 spawnPos = starParent.transform.position;
					spawnPos.x += xOffset;
					strikes[i] = Instantiate(Settings.Gui.strikePrefab, spawnPos, Quaternion.identity) as GameObject;
					Util.SetLayerRecursively(strikes[i], "Overlay");
					strikes[i].transform.localScale = Vector3.one * 1.5f;
					strikes[i].GetComponent<PackedSprite>().SetState(1);

					xOffset += 1.8f;
				}
				
			    // Centres the row on the star position. With offsets 0 to 3.6, the bounds centre
			    // sits at 1.8. The container is created there, the strikes are parented to it, and
			    // moving the container to starParent shifts the row to span -1.8 to 1.8 around
			    // that point. At least one strike must exist for strikes[0].
			    Bounds bounds = strikes[0].renderer.bounds;
				for(int i = 1; i < strikeCount; i++)
					bounds.Encapsulate(strikes[i].renderer.bounds);

				GameObject strikeContainer = new GameObject("Strike_Container");
				strikeContainer.transform.position = bounds.center;
				for(int i = 0; i < strikeCount; i++)
					strikes[i].transform.parent = strikeContainer.transform;
				strikeContainer.transform.position = starParent.transform.position;
				strikeContainer.transform.parent = this.transform;
			}
			else if(endCondition.GetType() == typeof(BAG_GoalBagCount))
			{
				GameObject bagCountGO = Instantiate(bagCountPrefab, starParent.transform.position, Quaternion.identity) as GameObject;
				Util.SetLayerRecursively(bagCountGO, "Overlay");
				bagCountGO.transform.parent = this.transform;
				// The bag-count prefab carries a UIButton whose text shows the bag limit.
				bagCountGO.GetComponent<UIButton>().Text = ((BAG_GoalBagCount)endCondition).maxNumBags.ToString();
			}
		}
		//	Else the relevant star goal caused the failure, display the fail message for the star goal instead
		else if(starGoal.GetStarsAchieved() == 0)
		{
			// This branch covers a star-goal failure with no stars earned: only the first
			// threshold stays visible. If there is no fail condition but at least one star was
			// earned, neither branch runs and the labels are left as they are.
			failureLabel.Text = starGoal.GetFailMessage();
			starValueLabels[0].Text = starGoal.GetFormattedStarValue(0);
			for(int i = 1; i < starValueLabels.Length; i++) starValueLabels[i].Hide(true);
		}
		
		ActivateButtons();
		
		// The coroutine finishes in the same frame; it is a coroutine only so that Show can yield
		// on it like the success path.
		yield break;
	}
	
	/// <summary>
	/// Stops the touch-to-skip check and parks the panel at a fixed world position rather than
	/// deactivating it.
	/// </summary>
	public void Hide()
	{
		showingResults = false;
		transform.position = new Vector3(-30, 0, -8);
	}

	/// <summary>
	/// Depends on scoreLabels having been filled by the success path of Setup.
	/// </summary>
	public void SetTallyValue(string tallyValue)
	{
		for(int i = 0; i < scoreLabels.Length; i++)
			scoreLabels[i].Text = tallyValue;
	}	
	
	/// <summary>
	/// The call is ignored for a star already passed, so repeated calls during a tally are
	/// harmless.
	/// </summary>
	public void AchieveStar(int starIndex)
	{
		//	Star hasn't been Achieved
		if(!starThresholdPassed[starIndex])
		{
			//	Tally Star Sprite
			AnimateScale.Do(starFillSprites[starIndex].gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.spring, .3f, 0);

			
			//	Hide the Star Goal Label on the highlighted star
			AnimateScale.Do(starValueLabels[starIndex].gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.circOut, .3f, 0);	
			// The passed star's label shrinks and fades while the next one springs in. For the
			// last index, starSprites.Length is not greater than starIndex + 1, so nothing further
			// appears.
			FadeText.Do(starValueLabels[starIndex], EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, .2f, 0);

			//	Show the next starGoal Label
			if(starSprites.Length > starIndex + 1)
				AnimateScale.Do(starValueLabels[starIndex + 1].gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.spring, .3f, 0);



			// Star numbers in the sound names are one-based, so index 0 plays
			// "sfx_ui_results_star1".
			string soundName = "sfx_ui_results_star" + (starIndex + 1);
			Managers.Audio.PlaySound((AudioClip)ResourceManager.gameplayBundle.RetrieveAsset(soundName));

			starThresholdPassed[starIndex] = true;
		}
	}
	
	/// <summary>
	/// Finds the slot objects by name, so both must exist in the scene. The level-select button
	/// sits 0.3 units inside the left slot, and the next and leaderboard buttons share a spot 0.3
	/// units inside the right slot.
	/// </summary>
	void PositionUIForScreenWidth()
	{
		Vector3 leftSlot1 = GameObject.Find("Bottom_Left_Slot1").transform.position;
		Vector3 rightSlot1 = GameObject.Find("Bottom_Right_Slot1").transform.position;
		
		//	Left SelectButton
		Vector3 leftButtonPosition = levelSelectButtonPanel.transform.localPosition;
		leftButtonPosition.x = leftSlot1.x + .3f;
		levelSelectButtonPanel.transform.localPosition = leftButtonPosition;

		//	Right NextButton
		Vector3 rightButtonPosition = nextButtonPanel.transform.localPosition;
		rightButtonPosition.x = rightSlot1.x - .3f;
		nextButtonPanel.transform.localPosition = rightButtonPosition;
		//	Right LeaderboardButton
		leaderboardButtonPanel.transform.localPosition = rightButtonPosition;
	}
	
	/// <summary>
	/// Moves the buttons up by 0.8 of the ad height and reduces their target scale to 0.8. Medals
	/// move up by half the ad height and the star row by a fifth; with an ad height of 1, the
	/// buttons rise 0.8.
	/// </summary>
	void PositionUIForAds()
	{
		buttonScale = .8f;
		levelSelectButtonPanel.transform.Translate(0, AdvertManager.adHeight * buttonScale, 0, Space.World);
		replayButtonPanel.transform.Translate(0, AdvertManager.adHeight * buttonScale, 0, Space.World);
		nextButtonPanel.transform.Translate(0, AdvertManager.adHeight * buttonScale, 0, Space.World);
		leaderboardButtonPanel.transform.Translate(0, AdvertManager.adHeight * buttonScale, 0, Space.World);
		
		medalsComponent.transform.Translate(0, AdvertManager.adHeight * .5f, 0, Space.World);
		medalsComponent.transform.localScale *= .9f;
		
		starParent.transform.Translate(0, AdvertManager.adHeight * .2f, 0, Space.World);
		starParent.transform.localScale *= .8f;
	}
	
	/// <summary>
	/// Schedules three rounds of delayed fades all at once. Round one starts sprite 0 at 1.0 s,
	/// sprites 1 and 2 at 1.3, 3 at 1.6, 4 at 1.9 and 5 at 2.2. Because no delay is added after
	/// sprite 5, the next round starts sprite 0 at 2.2 as well, and the third round ends with
	/// sprite 5 at 4.6.
	/// </summary>
	public void SparkleSequence()
	{
		float sparkleDelay = 1f;
		for(int i = 0; i < 3; i++)
		{
			SparkleFadeInOut(sparkleSprites[0], sparkleDelay);
			sparkleDelay += .3f;
		
			for(int j = 1; j < 3; j++)
			{
				SparkleFadeInOut(sparkleSprites[j], sparkleDelay);
			}
			sparkleDelay += .3f;
		
			SparkleFadeInOut(sparkleSprites[3], sparkleDelay);
			sparkleDelay += .3f;
		
			SparkleFadeInOut(sparkleSprites[4], sparkleDelay);
			sparkleDelay += .3f;
		
			SparkleFadeInOut(sparkleSprites[5], sparkleDelay);
		}
	}
	
	/// <summary>
	/// Enables the next button even when Show left it at zero scale. The leaderboard button is not
	/// touched here.
	/// </summary>
	public void ActivateButtons()
	{
		levelSelectButton.controlIsEnabled = true;
		replayButton.controlIsEnabled = true;
		nextButton.controlIsEnabled = true;
	}

	/// <summary>
	/// Fades in over 0.3 s, then fades out starting right as the fade-in ends, for 0.6 s in total.
	/// </summary>
	void SparkleFadeInOut(PackedSprite sparkle, float delay)
	{
		Color transparentWhite = new Color(1f, 1f, 1f, 0f);
		Color whiteColor = new Color(1f, 1f, 1f, 1f);
		
		FadeSprite.Do(sparkle, EZAnimation.ANIM_MODE.FromTo, transparentWhite, whiteColor, EZAnimation.quarticIn, .3f, delay);
		FadeSprite.Do(sparkle, EZAnimation.ANIM_MODE.FromTo, whiteColor, transparentWhite, EZAnimation.quarticOut, .3f, delay + .3f);
	}
	
	//	Button callbacks
	public void LevelSelect()
	{
		// Cleans up the overlay and banners. Standard, rampage and puzzle shifts return to shift
		// select; the endless types return to pack select.
		Managers.Gui.PlayBackwardButtonPress();
		
		StartCoroutine(Managers.Gui.HidePanelOverlay(.5f));
		
		AdvertManager.Banner_Hide();
		
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
		{
			LiteManager.Banner_Hide(false);
		}
		
		if(Managers.Game.currentShift.levelType == LevelType.Standard || Managers.Game.currentShift.levelType == LevelType.Rampage || Managers.Game.currentShift.levelType == LevelType.Puzzle)
			Managers.Game.SetState(GameState.SHIFT_SELECT);
		else
			Managers.Game.SetState(GameState.PACK_SELECT);
	}

	public void Next()
	{
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
		{
			LiteManager.Banner_Hide(false);
		}
		
		AdvertManager.Banner_Hide();
		
		ShiftPack currentShiftPack = Managers.Game.currentShiftPack;
		// Handles the case where the following shift exists in the pack but is locked; an index
		// past the end goes straight to LoadNextShift.
		int nextShiftIndex = currentShiftPack.currentShiftIndex + 1;
		if (nextShiftIndex < currentShiftPack.shifts.Count && !currentShiftPack.IsShiftUnlocked(nextShiftIndex))
		{
			// On the game-unlock variant without the purchase, a purchase-only shift still goes
			// through LoadNextShift.
			if (BuildSettings.BuildVariant == HVBuildVariant.GameUnlock && !Managers.Profile.IAP_GameUnlock_Unlocked_Get() && currentShiftPack.shifts[nextShiftIndex].iapOnly)
			{
				Managers.Game.currentShiftPack.LoadNextShift();
			}
			else if ((BuildSettings.BuildVariant == HVBuildVariant.PackUnlock || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) || (BuildSettings.BuildVariant == HVBuildVariant.GameUnlock && Managers.Profile.IAP_GameUnlock_Unlocked_Get()) || (BuildSettings.BuildVariant == HVBuildVariant.Lite && Managers.Profile.IAP_GameUnlock_Unlocked_Get()))
			{
				// Computes the remaining requirement, with stars checked before medals. A shift
				// needing 30 stars when the profile has 22 gives 8; a shift needing neither leaves
				// 0.
				int amount = 0;
				if(currentShiftPack.shifts[nextShiftIndex].starsToUnlock > 0)
					amount = currentShiftPack.shifts[nextShiftIndex].starsToUnlock - Managers.Profile.GetTotalStarsEarned();
				else if(currentShiftPack.shifts[nextShiftIndex].medalsToUnlock > 0)
					amount = currentShiftPack.shifts[nextShiftIndex].medalsToUnlock - Managers.Profile.GetTotalMedalsEarned();
				
				// Each pack listed has its own popup, whose callback returns to shift select. Any
				// other pack shows nothing.
				if (currentShiftPack.id == (int)ShiftPackID.Rampage)
				{
					PopupCatalog.Popup_PackUnlock_RampageLevelsLocked(amount, (pPopup) => { Managers.Game.SetState(GameState.SHIFT_SELECT); } );
				}
				else if (currentShiftPack.id == (int)ShiftPackID.Puzzle)
				{
					PopupCatalog.Popup_PackUnlock_PuzzleLevelsLocked(amount, (pPopup) => { Managers.Game.SetState(GameState.SHIFT_SELECT); } );
				}
				else if (currentShiftPack.id == (int)ShiftPackID.Frankenfizzy)
				{
					PopupCatalog.Popup_PackUnlock_FrankenfizzyLevelsLocked(amount, (pPopup) => { Managers.Game.SetState(GameState.SHIFT_SELECT); } );
				}
				else if (currentShiftPack.id == (int)ShiftPackID.BalancedBreakfast)
				{
					PopupCatalog.Popup_PackUnlock_BalancedBreakfastLevelsLocked(amount, (popup) => { Managers.Game.SetState(GameState.SHIFT_SELECT); });
				}
				else if (currentShiftPack.id == (int)ShiftPackID.FoodFight)
				{
					PopupCatalog.Popup_PackUnlock_FoodFightLevelsLocked(amount, (popup) => { Managers.Game.SetState(GameState.SHIFT_SELECT); });
				}
				
			}
			else if (BuildSettings.BuildVariant == HVBuildVariant.Lite && !currentShiftPack.shifts[nextShiftIndex].lite && !Managers.Profile.IAP_GameUnlock_Unlocked_Get())
			{
				PopupCatalog.Popup_Lite_NextLevelLocked();
			}
			else
			{
				// Unlike the branch above, these popups receive the shift's total requirement, not
				// the remaining amount.
				if(currentShiftPack.shifts[nextShiftIndex].starsToUnlock > 0)
				{
					Managers.Profile.PopUp_CantProgress(Profile.CantProgressPopUpType.Stars, currentShiftPack.shifts[nextShiftIndex].starsToUnlock);
				}
				else if(currentShiftPack.shifts[nextShiftIndex].medalsToUnlock > 0)
				{
					Managers.Profile.PopUp_CantProgress(Profile.CantProgressPopUpType.Medals, currentShiftPack.shifts[nextShiftIndex].medalsToUnlock);
				}
			}
		}
		else
		{
			Managers.Game.currentShiftPack.LoadNextShift();
		}	
	}

	public void Reset()
	{
		Managers.Game.ResetLevel();
	}
	
	
	
	
	public void AndroidButtons_Set()
	{
		// Binds the device back button to LevelSelect for as long as this binding stands.
		DeviceManager.Android_Buttons_Set(LevelSelect);
	}
	
	
	
	
	
	public void ShiftSelectButtonPressed(ref POINTER_INFO ptr)
	{
		// Acts only on taps. When the build's advertising setting matches this value, the action
		// is handed to the ad manager as a callback; otherwise it runs at once.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost)
			{
				Managers.ChartBoost.OnLeavingGameLevel(LevelSelect);
			}
			else
			{
				LevelSelect();
			}
		}
	}	
	
	public void ResetButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayForwardButtonPress();
			
			StartCoroutine(Managers.Gui.HidePanelOverlay(.5f));
			
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
			{
				LiteManager.Banner_Hide(false);
			}
			
			AdvertManager.Banner_Hide();
			
			// The retry event fires before the level reset, whichever route the reset takes.
			EventManager.FireEvent( new EventBase( EventKind.EventLevelRetry ), EventKind.EventLevelRetry );

			if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost)
			{
				Managers.ChartBoost.OnLeavingGameLevel(Reset);
			}
			else
			{
				Reset();
			}
		}
	}
	
	public void NextButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayForwardButtonPress();
			
			if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost)
			{
				Managers.ChartBoost.OnLeavingGameLevel(Next);
			}
			else
			{
				Next();
			}
		}
	}
	
	public void LeaderboardButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayForwardButtonPress();
			// Checked again at tap time. The analytics event defaults to the first value for packs
			// not listed in the switch.
			if(SocialGamingManager.Leaderboards_LeaderboardIDFromPack(Managers.Game.currentShiftPack) != string.Empty)
			{
				AnalyticsManager.AnalyticsButtonEvent analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterUltimateBagger;
				switch(Managers.Game.currentShiftPack.id)
				{
				case (int)ShiftPackID.BiggestBagger:
					analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterUltimateBagger;
					break;
				case (int)ShiftPackID.EndlessRampage:
					analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterEndlessRampage;
						break;
				case (int)ShiftPackID.PowerSurge:
					analyticsEvent = AnalyticsManager.AnalyticsButtonEvent.GameCenterPowerSurge;
						break;
				}
				AnalyticsManager.ButtonEvent_Set( analyticsEvent );
				
				// An unauthenticated player is prompted to sign in, and that tap does not open the
				// board.
				if(SocialGamingManager.IsPlayerAuthenticated())
				{
					SocialGamingManager.Leaderboards_Show(SocialGamingManager.Leaderboards_LeaderboardIDFromPack(Managers.Game.currentShiftPack));
				}
				else
				{
					SocialGamingManager.AuthenticatePlayer();
				}
			}
		}
	}
	
	public void FeedbackButtonDelegate(ref POINTER_INFO ptr)
	{
		
	}

}
