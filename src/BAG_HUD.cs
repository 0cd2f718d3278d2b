/*
 * Runs the in-game HUD: pause and restart buttons, plus star icons that grow with progress toward
 * each star goal. Start wires the buttons, hides restart for packs with at most one shift, shrinks
 * every star to zero and reads the current shift's star goal into both percent arrays. While stars
 * are enabled, each Update rereads the percents, sizes each star by its fraction and plays a
 * fly-in effect once when a star first reaches full. OnEnable publishes the static instance and
 * finds the time-limit goal. Pause taps end any drag and then forward to the __pauseButtonPressed
 * callback.
 */
using UnityEngine;

public class BAG_HUD : MonoBehaviour {
	
	public static BAG_HUD instance;
	
	public GenericCallback __pauseButtonPressed;
	
	public GameObject topLeft;
	// Right side
	public GameObject midRight;

	public UIButton pauseButton;
	public UIButton restartButton;
	
	public PackedSprite[] stars; // Highlights
	public PackedSprite[] starsBackgrounds; // The initial gray stars
	/// <summary>
	/// This frame's fraction per star from the star goal, in the range 0 to 1.
	/// </summary>
	private float[] starPercents;
	/// <summary>
	/// Last Update's fractions, compared with starPercents to detect a star crossing into full.
	/// </summary>
	private float[] prevStarPercents;
	private float starOriginalWidth, starOriginalHeight;
	/// <summary>
	/// Per-star latch, so the achieved effect plays at most once per star.
	/// </summary>
	private bool[] starAchieved = null;
	
	public GameObject pausePanelPrefab;
	
	[HideInInspector]
	public BAG_GoalTimeLimit timer;
	
	[HideInInspector]
	public BAG_BagButton bagButton;
	
	private bool starsEnabled = true;
	
	private AudioClip starAchievedSound;
	private AudioClip starArrivedSound;
	
	private BAG_StarGoal starGoal;
	#region Events

	// Use this for initialization
	void Start () 
	{	
		pauseButton.SetInputDelegate(PauseButtonDelegate);
		
		// Restart is hidden only when the pack's shift list has zero or one entries; if the pack
		// or its list is null, restart stays enabled.
		if( Managers.Game.currentShiftPack != null && Managers.Game.currentShiftPack.shifts != null && Managers.Game.currentShiftPack.shifts.Count <= 1 )
		{
			restartButton.controlIsEnabled = false;
			restartButton.Hide(true);
		}
		else
		{
			restartButton.SetInputDelegate(RestartLevelDelegate);
		}

		// Stars INITIALIZATION
		starPercents = new float[stars.Length];
		prevStarPercents = new float[stars.Length];
		// Full-size dimensions come from the first star, so at least one star must be assigned.
		starOriginalWidth = stars[0].width;
		starOriginalHeight = stars[0].height;
		starAchieved = new bool[stars.Length];
	
		for( int i = 0; i < stars.Length; ++i )
		{
			stars[i].SetSize(0,0);
			starAchieved[i] = false;
		}
		
		starGoal = Managers.Game.currentShift.starGoal;
		
		// Initialize both arrays with equal values
		starGoal.GetStarPercents(ref starPercents);
		// Filling both arrays with the same values means a star that is already full at start has
		// a previous value of 1, so it never triggers the effect.
		starGoal.GetStarPercents(ref prevStarPercents);
		
		// grab star sound asset from bundle
		starAchievedSound = (AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_ui_star_appear");
		starArrivedSound = (AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_ui_star_arrive");
	}
	
	void Update()
	{
		if( starsEnabled )
		{
			UpdateHUDStars();
		}
	}
	
	void OnEnable()
	{
		instance = this;
		
		EventManager.AddListener(OnBagCheckFinished, EventKind.EventBagCheckFinished);

		// Get the first timer for timed scenarios (so we can stop them when we restart or leave the puzzle)
		timer = FindObjectOfType(typeof(BAG_GoalTimeLimit)) as BAG_GoalTimeLimit;
	}
	
	void OnDisable()
	{
		EventManager.RemoveListener(OnBagCheckFinished, EventKind.EventBagCheckFinished);
	}
	
	void OnBagCheckFinished(EventBase evt)
	{
		if( Managers.Game.currentShift.ReachedShiftEnd() )
		{
			pauseButton.controlIsEnabled = false;
		}
	}
	#endregion
	
	private void UpdateHUDStars()
	{	

		starGoal.GetStarPercents(ref starPercents);
 		// Both arrays were sized to stars.Length in Start, so the index guard below holds as long
 		// as GetStarPercents keeps that length.
 		for( int i = 0; i < starPercents.Length; ++i )
 		{
			// Only update up to the cap of stars
 			if( i < stars.Length )
 			{
 				// Lerp clamps the fraction to 0..1, so 0.5 of a 40-wide star gives 20.
 				float targetWidth = Mathf.Lerp(0, starOriginalWidth, starPercents[i]);
 				float targetHeight = Mathf.Lerp(0, starOriginalHeight, starPercents[i]);
				stars[i].SetSize(targetWidth, targetHeight);
			}
			
			// Needs the fraction to equal exactly 1f; a value like 0.999 does not count.
			if( prevStarPercents[i] < 1f && starPercents[i] == 1f && starAchieved[i] == false )
			{
				starAchieved[i] = true;
				StarAchievedEffect(Vector3.zero, i);
			}
		}
		
		// Copied after the first loop so that every comparison above uses the previous frame's
		// values.
		for( int i = 0; i < starPercents.Length; ++i )
		{
			prevStarPercents[i] = starPercents[i];
		}
	}
	
	void Restart()
	{
		// Input is turned off and the game unpaused before ResetLevel runs.
		Managers.Game.inputActive = false;
		Managers.Gui.PlayForwardButtonPress();
		Managers.Game.UnpauseGame();
		Managers.Game.ResetLevel();
	}
	
	/// <summary>
	/// The effect is built in world space and then parented to the HUD. Timeline: scale 0 to 1 over
	/// 0.5s with a punch and a sound at 0.5s; a move to the star from 1.1s to 1.7s; an arrive
	/// sound, a shake and a scale to 1.25 at 1.7s; a settle back to 1 at 2.0s. The object is
	/// destroyed at 2.5s.
	/// </summary>
	void StarAchievedEffect(Vector3 startPos, int starIndex)
	{
		// effects position should be in the HUD layer
		startPos.z = -8;
			
		// instantiate effects prefab
		GameObject effects = Instantiate(Settings.Gui.starBonusPrefab, startPos, Quaternion.identity) as GameObject;
		// reset effects position
		effects.transform.parent = gameObject.transform;
		
		AnimateScale scale = AnimateScale.Do( effects, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.circIn, 0.5f, 0 );
		scale.UpdateWhenPaused = false;

		PunchScale punch = PunchScale.Do( effects, Vector3.one*0.5f, 0.6f, 0.5f );
		punch.UpdateWhenPaused = false;
		Managers.Audio.PlaySoundDelay(starAchievedSound, 0.5f);
		
		// move star to badge
		AnimatePosition movePosition = AnimatePosition.Do( effects, EZAnimation.ANIM_MODE.To,  stars[starIndex].transform.position, EZAnimation.quarticOut, 0.6f, 1.1f );
		movePosition.UpdateWhenPaused = false;
		Managers.Audio.PlaySoundDelay(starArrivedSound, 1.7f);
		
		scale = AnimateScale.Do( effects, EZAnimation.ANIM_MODE.To, Vector3.one*1.25f, EZAnimation.spring, 0.3f, 1.7f );
		scale.UpdateWhenPaused = false;
		AnimateScale.Do( effects, EZAnimation.ANIM_MODE.FromTo, Vector3.one*1.25f, Vector3.one, EZAnimation.spring, 0.3f, 2 ).UpdateWhenPaused = false;
		ShakeRotation shake = ShakeRotation.Do(effects, Vector3.one*4f, 4, 0.3f, 1.7f);
		shake.UpdateWhenPaused = false;

		Destroy(effects, 2.5f);
	}

	void PauseButtonDelegate(ref POINTER_INFO ptr)
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// Stop dragging immediately
			if( Managers.GroceryDrag.IsDraggingGrocery() )
			{
				// A drag is ended before pausing so the grocery is not left attached to the
				// pointer.
				Managers.GroceryDrag.StopDragging();
			}
			
			if (__pauseButtonPressed != null)
			{
				__pauseButtonPressed();
			}
		}
	}
	
	void RestartLevelDelegate(ref POINTER_INFO ptr)
	{
		// Unlike pause, a restart tap is ignored outright while a grocery is being dragged.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && !Managers.GroceryDrag.IsDraggingGrocery() )
		{
			AnalyticsManager.ButtonEvent_Set(AnalyticsManager.AnalyticsButtonEvent.LevelHUDRestart);
			// Disabled at once so a second tap cannot fire the retry event twice.
			restartButton.controlIsEnabled = false;
			EventManager.FireEvent(new EventBase(EventKind.EventLevelRetry), EventKind.EventLevelRetry);
			// On Chartboost builds, Restart is passed as a callback instead of being called
			// directly.
			if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost)
			{
				Managers.ChartBoost.OnLeavingGameLevel( Restart );
			}
			else
			{
				Restart();
			}
		}
	}
	#region Public Interface
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{	
		gameObject.SetActive(false);	
	}
	
	public void PositionAnchors()
	{
		// The true argument includes inactive children, so hidden anchors are positioned too.
		EZScreenPlacement[] anchors = GetComponentsInChildren<EZScreenPlacement>(true);
		
		for( int i = 0; i < anchors.Length; ++i )
		{
			anchors[i].PositionOnScreen();
		}
	}
	
	/// <summary>
	/// Turns the per-frame star updates and the gray backgrounds back on; DisableStars turns both
	/// off but leaves the highlight sizes as they were.
	/// </summary>
	public void EnableStars()
	{
		starsEnabled = true;
		
		for( int i = 0; i < starsBackgrounds.Length; ++i )
		{
			starsBackgrounds[i].gameObject.SetActive(true);
		}
	}
	
	public void DisableStars()
	{
		starsEnabled = false;
		
		for( int i = 0; i < starsBackgrounds.Length; ++i )
		{
			starsBackgrounds[i].gameObject.SetActive(false);
		}
	}
	
	public void EnablePauseButton()
	{
		pauseButton.controlIsEnabled = true;
	}
	
	public void DisablePauseButton()
	{
		pauseButton.controlIsEnabled = false;
	}

	#endregion
}
