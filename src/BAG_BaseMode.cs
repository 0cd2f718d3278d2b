/*
 * Base of the gameplay modes (multi bag, rampage, single bag, frenzy). It holds the shift's data,
 * its goals, customers, bag, grid and conveyor, and runs a shift through the hooks the modes
 * override: Initialize, Enabled/Disabled, SetupEnvironment, SetupHUD, then StartShift, PlayShift
 * and EndShift, with EndConditionMet and OnBagFinished reacting to goals and finished bags.
 *
 * The level prefab holds the mode with its goals, customer, conveyor and background. The shift's
 * life: setup (first bag, HUD, goals shown), the intro card, then on Play the shift starts, the
 * end conditions are watched every frame, bags are checked on this mode's own coroutine, and
 * when PlayShift ends the shift is judged (stars, medals, high score), saved and shown on the
 * results card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BAG_BaseMode : MonoBehaviour
{
	public LevelType levelType;
	public bool puzzleMode;
	public bool showBaggingTutorial;
	public ShiftData shiftData;
	public GameplayState gameplayState;
	protected bool shiftEnded;
	protected LevelFailType levelFailType;
	public BAG_BaseScoringRules scoringRules;
	public BAG_StarGoal starGoal;
	/// <summary>
	/// The medal goals: the first gives the silver medal, the second the gold one.
	/// </summary>
	public BAG_Goal[] goals = new BAG_Goal[0];
	public BAG_Goal[] endConditionGoals = new BAG_Goal[0];
	/// <summary>
	/// The goal that failed the shift; null unless the shift failed on an end condition.
	/// </summary>
	public BAG_Goal failureCondition;
	public BAG_Customer[] customers = new BAG_Customer[0];
	public CustomerData[] finishedCustomers = new CustomerData[1];
	public int currentCustomerIndex;
	public Bag bag;
	public BAG_Grid grid;
	public BAG_Conveyor conveyor;
	public GameObject backgroundGO;
	public NemesisManager nemesisManager;
	public BAG_Results resultsPanel;

	// The views and the bag, placed by the shift
	public GameObject bagPrefab;
	public Vector3 bagPosition;
	public GameObject hudPrefab;
	public GameObject introPrefab;
	public GameObject resultsPrefab;
	/// <summary>
	/// Seconds the bag check shakes the bag.
	/// </summary>
	public float bagCheckDuration = 1.5f;

	BAG_Intro introPanel;
	GameObject pausePanel;
	bool bagCheckRunning;
	bool paused;
	List<GroceryType> brokenGroceries = new List<GroceryType>();

	#region MonoBehaviour

	void Awake()
	{
		Managers.Game.currentShift = this;
		if (Managers.Game.currentShiftPack != null)
		{
			shiftData = Managers.Game.currentShiftPack.shifts[Managers.Game.currentShiftPack.currentShiftIndex];
		}
		Initialize();
	}

	void OnEnable()
	{
		Enabled();
	}

	void OnDisable()
	{
		Disabled();
	}

	IEnumerator Start()
	{
		SetupEnvironment();
		SetupHUD();
		BAG_HUD.instance.Hide();

		gameplayState = GameplayState.Stopped;
		yield return StartCoroutine(ShowIntro());
	}

	#endregion

	#region Hooks

	/// <summary>
	/// The modes pick their scoring rules first; a default is added only if none was picked.
	/// </summary>
	protected virtual void Initialize()
	{
		if (scoringRules == null)
		{
			scoringRules = GetComponent<BAG_BaseScoringRules>();
		}
		if (scoringRules == null)
		{
			scoringRules = gameObject.AddComponent<BAG_BaseScoringRules>();
		}
	}

	protected virtual void Enabled()
	{
		EventManager.AddListener(OnBagFinished, EventKind.EventBagFinished);
		EventManager.AddListener(OnGroceryBrokenCounted, EventKind.EventGroceryBroken);
	}

	protected virtual void Disabled()
	{
		EventManager.RemoveListener(OnBagFinished, EventKind.EventBagFinished);
		EventManager.RemoveListener(OnGroceryBrokenCounted, EventKind.EventGroceryBroken);
	}

	/// <summary>
	/// The first bag, where the level places its bags.
	/// </summary>
	protected virtual void SetupEnvironment()
	{
		NewBag();
	}

	/// <summary>
	/// The HUD, with the pause button reaching this shift. The goals show on it once the shift
	/// starts and the HUD is up.
	/// </summary>
	protected virtual void SetupHUD()
	{
		BAG_HUD hud = (Instantiate(hudPrefab) as GameObject).GetComponent<BAG_HUD>();
		hud.__pauseButtonPressed = Pause;
	}

	/// <summary>
	/// The intro card; its Play runs the shift.
	/// </summary>
	protected virtual IEnumerator ShowIntro()
	{
		introPanel = (Instantiate(introPrefab) as GameObject).GetComponent<BAG_Intro>();
		yield return null;
		introPanel.Show(starGoal, goals, shiftData.Copy(), OnIntroPlay);
	}

	protected virtual IEnumerator StartShift()
	{
		yield break;
	}

	protected virtual IEnumerator PlayShift()
	{
		yield break;
	}

	protected virtual IEnumerator EndShift()
	{
		yield break;
	}

	/// <summary>
	/// The single bag mode's response to an end condition; the other modes override it.
	/// </summary>
	protected virtual IEnumerator EndConditionMet(BAG_Goal endCondition)
	{
		if (endCondition.gameplayResult == GameplayResult.EndShift_Immediate && endCondition is BAG_GoalTimeLimit)
		{
			levelFailType = LevelFailType.Time;
		}
		else if (endCondition.gameplayResult == GameplayResult.EndShift_Immediate && endCondition is BAG_GoalDontBreakGrocery)
		{
			levelFailType = LevelFailType.Strikes;
		}

		if (shiftEnded)
		{
			yield break;
		}

		switch (endCondition.gameplayResult)
		{
		case GameplayResult.Autobag:
			StartCoroutine(FinishCurrentBag());
			break;
		case GameplayResult.Autobag_And_EndShift:
			yield return StartCoroutine(FinishCurrentBag());
			shiftEnded = true;
			break;
		case GameplayResult.EndShift_Immediate:
			if (bag != null && gameplayState == GameplayState.PLACEMENT)
			{
				EventManager.FireEvent(new EventBase(EventKind.EventBagFinished, bag.bagData));
			}
			Managers.GroceryDrag.StopDragging();
			shiftEnded = true;
			break;
		}
	}

	/// <summary>
	/// A checked bag joins the bags the customer filled; an empty bag skips its check, stays in
	/// play and is counted once.
	/// </summary>
	protected virtual void OnBagFinished(EventBase evt)
	{
		BagData bagData = (BagData)evt.userInfo;
		List<BagData> bags = customers[currentCustomerIndex].customerData.bags;
		if (!bags.Contains(bagData))
		{
			bags.Add(bagData);
		}
	}

	#endregion

	#region Shift

	protected void OnIntroPlay()
	{
		StartCoroutine(RunShift());
	}

	IEnumerator RunShift()
	{
		Managers.Grouping.ResetAllGroupings();
		AnalyticsManager.State_Set(AnalyticsManager.AnalyticsState.Level);
		AnalyticsManager.Level_Start(shiftData, levelType);
		yield return StartCoroutine(StartShift());
		starGoal.Show();
		foreach (BAG_Goal goal in goals)
		{
			goal.Show();
		}
		foreach (BAG_Goal goal in endConditionGoals)
		{
			goal.Show();
		}
		Managers.Game.inputActive = true;
		StartCoroutine(WatchEndConditions());
		yield return StartCoroutine(PlayShift());
		shiftEnded = true;
		yield return StartCoroutine(EndShift());
		while (bagCheckRunning)
		{
			yield return null;
		}
		gameplayState = GameplayState.RESULTS;
		yield return StartCoroutine(ShowResults());
	}

	/// <summary>
	/// Every frame, each armed end condition is asked whether it is met; one that is met is
	/// disarmed (re-arming it is the modes' reprieve) and handed to EndConditionMet. Only an
	/// EndShift_Immediate condition fails the shift. A nemesis grouping goal holds while its group
	/// is avoided, so it is met when it stops holding.
	/// </summary>
	IEnumerator WatchEndConditions()
	{
		while (!shiftEnded)
		{
			foreach (BAG_Goal goal in endConditionGoals)
			{
				if (shiftEnded)
				{
					break;
				}
				bool nemesis = goal is BAG_GoalGroupGroceries && ((BAG_GoalGroupGroceries)goal).useNemesisGroup;
				if (goal.inUse && goal.EndConditionsMet() != nemesis)
				{
					goal.inUse = false;
					if (goal.gameplayResult == GameplayResult.EndShift_Immediate)
					{
						failureCondition = goal;
					}
					StartCoroutine(EndConditionMet(goal));
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Judges the shift, saves it and shows the results card.
	/// </summary>
	IEnumerator ShowResults()
	{
		ShiftData startShiftData = shiftData.Copy();
		bool success = !IsShiftFailed() && starGoal.GetStarsAchieved() > 0;
		bool goldMedal = success && goals.Length > 1 && goals[1].MedalConditionsMet();
		int starsBefore = Managers.Profile.GetTotalStarsEarned();
		int medalsBefore = Managers.Profile.GetTotalMedalsEarned();
		List<ShiftPack> lockedPacks = new List<ShiftPack>(System.Array.FindAll(Managers.Game.shiftPacks, p => !p.IsUnlocked()));
		if (success)
		{
			shiftData.starsEarned = Mathf.Max(shiftData.starsEarned, starGoal.GetStarsAchieved());
			int score = Mathf.RoundToInt(starGoal.goalValue);
			if (starGoal is BAG_GoalTimeElapsed)
			{
				if (shiftData.highScore == 0 || score < shiftData.highScore)
				{
					shiftData.highScore = score;
				}
			}
			else if (score > shiftData.highScore)
			{
				shiftData.highScore = score;
			}
			shiftData.earnedSilverMedal |= goals.Length > 0 && goals[0].MedalConditionsMet();
			shiftData.earnedGoldMedal |= goldMedal;
			shiftData.successfulPlaythroughs++;
			IddictionManager.Event_Level_Success();
		}
		else
		{
			shiftData.failedPlaythroughs++;
		}
		Managers.Profile.SaveShiftData(shiftData);

		ShiftPack pack = shiftData.shiftPack;
		if (success && shiftData.index + 1 < pack.shifts.Count && pack.shifts[shiftData.index + 1].IsUnlocked())
		{
			pack.shifts[shiftData.index + 1].SetUnlocked(true);
		}
		Managers.Profile.Save();

		AnalyticsManager.Level_Finish(shiftData, levelFailType, Mathf.RoundToInt(starGoal.goalValue), starGoal.GetStarsAchieved(),
			shiftData.GetMedals(), brokenGroceries.Count, string.Join(",", brokenGroceries.ConvertAll(t => t.ToString()).ToArray()));
		EventManager.FireEvent(new EventBase(EventKind.EventGameplayFinished, success));

		resultsPanel = (Instantiate(resultsPrefab) as GameObject).GetComponent<BAG_Results>();
		yield return null;
		yield return StartCoroutine(resultsPanel.Show(success, startShiftData, shiftData.Copy()));
		if (success)
		{
			IddictionManager.DisplayPromotion();
		}

		if (!AnnounceUnlocks(lockedPacks, starsBefore, medalsBefore))
		{
			RatingManager.Process(success && starGoal.GetStarsAchieved() == 3, goldMedal, false);
		}
	}

	/// <summary>
	/// Shows a reward for each pack, and each row of an open pack's shifts, that the new star and
	/// medal totals unlocked; false when there was none.
	/// </summary>
	static bool AnnounceUnlocks(List<ShiftPack> pLockedPacks, int pStarsBefore, int pMedalsBefore)
	{
		int stars = Managers.Profile.GetTotalStarsEarned();
		int medals = Managers.Profile.GetTotalMedalsEarned();
		bool announced = false;
		foreach (ShiftPack pack in Managers.Game.shiftPacks)
		{
			if (!pack.IsUnlocked())
			{
				continue;
			}
			if (pLockedPacks.Contains(pack))
			{
				PopupCatalog.Popup_Reward_PackUnlock(pack, pack.medalsToUnlock > 0 ? RewardType.Medals : RewardType.Stars);
				announced = true;
				continue;
			}
			for (int row = 1; row < pack.rowLockedStars.Length; row++)
			{
				int rowStars = pack.rowLockedStars[row];
				int rowMedals = pack.rowLockedMedals[row];
				if (stars >= rowStars && medals >= rowMedals && (pStarsBefore < rowStars || pMedalsBefore < rowMedals))
				{
					PopupCatalog.Popup_Reward_LevelRowUnlock(pack.shifts[row * ShiftPack.SHIFTS_PER_ROW]);
					announced = true;
				}
			}
		}
		return announced;
	}

	void OnGroceryBrokenCounted(EventBase evt)
	{
		brokenGroceries.Add(((EventGroceryBroken)evt).groceryData.groceryType);
	}

	#endregion

	#region Pause

	/// <summary>
	/// The HUD's pause button: play stops under the pause panel until its resume button.
	/// </summary>
	void Pause()
	{
		if (paused || gameplayState == GameplayState.RESULTS)
		{
			return;
		}
		paused = true;
		Time.timeScale = 0f;
		EventManager.FireEvent(new EventBase(EventKind.EventGamePaused, true));
		pausePanel = Instantiate(BAG_HUD.instance.pausePanelPrefab) as GameObject;
		pausePanel.transform.Find("ResumeButton").GetComponent<UIButton>().SetInputDelegate(ResumeButtonDelegate);
	}

	void ResumeButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayForwardButtonPress();
			Destroy(pausePanel);
			paused = false;
			Managers.Game.UnpauseGame();
		}
	}

	#endregion

	#region Bags

	/// <summary>
	/// Checks the current bag on this mode's coroutine (the bag destroys itself before its check
	/// ends). Several callers may ask at once: a request while a check runs waits for it.
	/// </summary>
	public IEnumerator FinishCurrentBag()
	{
		if (bagCheckRunning)
		{
			while (bagCheckRunning)
			{
				yield return null;
			}
			yield break;
		}
		if (bag == null || gameplayState != GameplayState.PLACEMENT)
		{
			yield break;
		}
		bagCheckRunning = true;
		gameplayState = GameplayState.BAGCHECK;
		Managers.GroceryDrag.StopDragging();
		yield return StartCoroutine(bag.DoBagCheck(bagCheckDuration));
		bagCheckRunning = false;
	}

	/// <summary>
	/// The next bag, at its final place.
	/// </summary>
	public virtual void NewBag()
	{
		GameObject bagGO = Instantiate(bagPrefab, bagPosition, Quaternion.identity) as GameObject;
		bag = bagGO.GetComponent<Bag>();
		grid = bag.grid;
	}

	/// <summary>
	/// The rampage modes' rule: the shift ends once it has ended or failed.
	/// </summary>
	public virtual bool ReachedShiftEnd()
	{
		return shiftEnded || IsShiftFailed();
	}

	public abstract bool ShouldSpawnNewBag();

	public bool IsShiftFailed()
	{
		return failureCondition != null;
	}

	#endregion
}
