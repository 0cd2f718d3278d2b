/*
 * Runs a shift in which one customer's groceries go into as many bags as the player needs.
 * PlayShift feeds the conveyor from customers[0] and waits for it to empty. It then sets
 * waitingForFinalBag and waits, and OnBagFinished turns the next finished bag into the end of the
 * shift. The last grocery settling can bag automatically. End conditions can bag, end the shift,
 * or in a PowerSurge level grant a reprieve instead. The PowerSurge no-breaks achievement is
 * recorded over the shift and restarted by any broken or dropped grocery.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BagIt_Modes/Multi Bag Mode")] 
public class BAG_MultiBagMode : BAG_BaseMode
{
   /// <summary>
   /// When true, the final grocery settling finishes the last bag without the player; when false,
   /// PlayShift fires EventBagMinFull instead.
   /// </summary>
   public bool autobagAtEnd = true;
   /// <summary>
   /// Read only by CheckReprieve, and only in PowerSurge levels; a bonus of 0 or less still gives
   /// the reprieve message, but without extra seconds.
   /// </summary>
   public bool allowReprieve = false;
   public float reprieveTimeBonus = 0.0f;
   
   /// <summary>
   /// Copied into each bag's minimumFullnessPercent: the first bag in StartShift, each later one in
   /// NewBag.
   /// </summary>
   public float bagFullnessThreshold = 40.0f;   
   
   private BAG_Customer customer;
   /// <summary>
   /// Set once every grocery has left the conveyor; while it is true, the next finished bag ends
   /// the shift.
   /// </summary>
   protected bool waitingForFinalBag = false;
   /// <summary>
   /// Adds up the finished customer's bags at the end of PlayShift.
   /// </summary>
   private int totalUsedBags = 0;

	private BAG_BagButton bagButton;
	
   #region Overridden Hooks

	/// <summary>
	/// Takes the scoring rules already on this object, or adds the multi bag defaults, before
	/// base.Initialize runs.
	/// </summary>
	protected override void Initialize()
   	{	
		scoringRules = GetComponent<BAG_BaseScoringRules>();
		if (scoringRules == null)
		{
			scoringRules = gameObject.AddComponent<BAG_MultiBagScoringHooks>();
		}
		
		base.Initialize();
	}

	
	protected override void SetupEnvironment()
	{
		// Music
		AudioClip[] musicTrack = null;
		// PowerSurge music wins over puzzle music; the PowerSurge sequence key carries the shift's
		// name.
		if (levelType == LevelType.PowerSurge)
		{
			musicTrack = new AudioClip[] { (AudioClip)ResourceManager.rampageBundle.RetrieveAsset("mus_rampage") };
			Managers.Audio.PlayMusicSequence("level." + shiftData.name, null, musicTrack, true, 0.5f, false);
		}
		else if (puzzleMode)
		{
			musicTrack = new AudioClip[] { (AudioClip)ResourceManager.puzzleBundle.RetrieveAsset("mus_puzzle") };
			Managers.Audio.PlayMusicSequence("level.puzzle", null, musicTrack, true, 0.5f, false);
		}
		else
		{
			musicTrack = new AudioClip[] 
			{ 
				(AudioClip)ResourceManager.standardBundle.RetrieveAsset("mus_standard1"),
				(AudioClip)ResourceManager.standardBundle.RetrieveAsset("mus_standard2") 
			};
			
			Managers.Audio.PlayMusicSequence("level.standard", null, musicTrack, true, 0.5f, false);
		}
		
    	base.SetupEnvironment();
	}
	
	protected override void Enabled()
	{
    	base.Enabled();
		
		// A grocery falling off the conveyor and a broken grocery both go to OnGroceryBroken;
		// Disabled removes the same three listeners.
		EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryFellOffConveyor);
    	EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.AddListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}

	protected override void Disabled()
	{
    	base.Disabled();
		
		EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryFellOffConveyor);
    	EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.RemoveListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}
	
	protected override void SetupHUD()
	{
		base.SetupHUD();
		
		GameObject buttonGO =null;
		BAG_GoalBagCount goal = null;
		// Only an exact BAG_GoalBagCount matches, not a subclass, and if several are listed the
		// last one wins.
		for(int i=0; i<endConditionGoals.Length; i++){
			if(endConditionGoals[i].GetType()==typeof(BAG_GoalBagCount)){
				goal = endConditionGoals[i] as BAG_GoalBagCount;
			}
		}
		if(goal!=null)
		{
			buttonGO = Instantiate(Settings.Gui.bagButtonParPrefab) as GameObject;
			bagButton = buttonGO.GetComponent<BAG_BagButton>();

			bagButton.SetPar(goal.maxNumBags);
			
		}
		else
		{
			buttonGO = Instantiate(Settings.Gui.bagButtonPrefab) as GameObject;
			bagButton = buttonGO.GetComponent<BAG_BagButton>();
		}
		
		// The button is parented to the HUD at local depth 0.5 and stays hidden until StartShift
		// shows it.
		buttonGO.transform.parent = BAG_HUD.instance.transform;
		Vector3 loc = buttonGO.transform.localPosition;
		loc.z = 0.5f;
		buttonGO.transform.localPosition = loc;
		buttonGO.SetActive(false);
	}
	
	protected override IEnumerator StartShift()
	{
		BAG_HUD.instance.Show();
		bagButton.gameObject.SetActive(true);
		bag.bagData.minimumFullnessPercent = bagFullnessThreshold;
		yield break;
	}
	
	protected override IEnumerator PlayShift()
	{
		// Without a customer there is no grocery source, so the shift loop never starts.
		if (customers.Length == 0)
		{
			Debug.LogError("No customers defined!  A customer is needed to act as a source of groceries.");
			yield break;
		}
		
		// START RECORDING OUR POWERSURGE ACHIEVEMENT IF WE HAVENT ALREADY GOT IT
		if (levelType == LevelType.PowerSurge)
		{
			if (!AchievementManager.instance.achPowerSurgeNoBreaks.IsAchieved())
			{
				AchievementManager.instance.achPowerSurgeNoBreaks.StartRecording();
			}
		}
		
		customer = customers[0];
		customer.BeginCustomer();
		gameplayState = GameplayState.PLACEMENT;
		
		// Spawns at most one grocery per frame, when the conveyor is ready, until the customer
		// runs out or an end condition ends the shift.
		while (customer.HasGroceries() && !shiftEnded)
		{
			if (conveyor.ReadyToSpawnGrocery())
			{
				conveyor.SpawnGrocery(customer.GetNextGroceryObject());
			}
			
			yield return null;
		}
		
		// The customer is empty, but groceries may still be on the conveyor; the final-bag phase
		// waits for them.
		while (conveyor.HasGroceries() && !shiftEnded)
		{
			yield return null;
		}
		
		if (!shiftEnded)
		{
			waitingForFinalBag = true;

			// Without autobag the player finishes the last bag; the event carries the bag's
			// fullness percentage for the grid size.
			if (!autobagAtEnd)
			{
				EventManager.FireEvent(new EventBase(EventKind.EventBagMinFull, bag.bagData.GetFullnessPercentage(grid.gridX, grid.gridY)));
			}
			// Ends when OnBagFinished sees waitingForFinalBag and sets shiftEnded, or when an end
			// condition ends the shift.
			while (!shiftEnded && waitingForFinalBag)
			{
				yield return null;
			}
		}
		
		customer.EndCustomer();
		totalUsedBags+= customer.customerData.bags.Count;

		finishedCustomers[0] = customer.customerData;
		shiftEnded = true;
		
		// REWARD OUR POWERSURGE ACHIEVEMENT
		if (levelType == LevelType.PowerSurge)
		{
			if (!AchievementManager.instance.achPowerSurgeNoBreaks.IsAchieved())
			{
				AchievementManager.instance.achPowerSurgeNoBreaks.StopRecording();
			}
		}
	}

	protected override IEnumerator EndShift()
	{
		BAG_HUD.instance.Hide();
		bagButton.gameObject.SetActive(false);
		conveyor.enabled = false;
		yield break;
	}
	
	#endregion
	
	#region Overridden Event Responders
	
	
	/// <summary>
	/// Any dropped or broken grocery in a PowerSurge level restarts the no-breaks recording.
	/// </summary>
	void OnGroceryBroken(EventBase evt)
	{
		if (levelType == LevelType.PowerSurge)
		{
			AchievementManager.instance.achPowerSurgeNoBreaks.ResetRecording();
		}
	}

	
	#region Overridden Timers
	
	void OnFinalGrocerySettled(EventBase evt)
	{
		
		// The shiftEnded check keeps a late event from bagging after the shift is over; the button
		// is disabled before the automatic bagging starts.
		if (autobagAtEnd && !shiftEnded)
		{
			bagButton.DisableButton();
			StartCoroutine(FinishCurrentBag());
		}
	}
	
	
	#endregion

	#region Overriden Goals
	protected override void OnBagFinished(EventBase evt)
	{
		base.OnBagFinished(evt);
		
		// Groupings are reset after each bag only in UltimateBagger and PowerSurge levels.
		if (levelType == LevelType.UltimateBagger || levelType == LevelType.PowerSurge)
		{
			Managers.Grouping.ResetAllGroupings();
		}
		
		if (waitingForFinalBag)
		{
			shiftEnded = true;
		}
		
		// While the shift goes on, play returns to placement for the next bag.
		if (!ReachedShiftEnd())
		{
			gameplayState = GameplayState.PLACEMENT;
		}
	}
	#endregion
	

	protected override  IEnumerator EndConditionMet(BAG_Goal endCondition)
	{
		// The fail type is set before the shiftEnded check, so it is recorded even when the shift
		// is already over.
		if( endCondition.gameplayResult == GameplayResult.EndShift_Immediate
		    && endCondition is BAG_GoalTimeLimit)
		{
			levelFailType = LevelFailType.Time;
		}
		else if (endCondition.gameplayResult == GameplayResult.EndShift_Immediate
		    && endCondition is BAG_GoalDontBreakGrocery)
		{
			levelFailType = LevelFailType.Strikes;
		}
		
		if (shiftEnded)
		{
			yield break;
		}

		switch(endCondition.gameplayResult)
		{

		case GameplayResult.Autobag:
		{
			StartCoroutine(FinishCurrentBag());
			break;	
		}
		case GameplayResult.Autobag_And_EndShift:
		{
			// Waits for the bag to finish, then ends the shift, or after a reprieve keeps it
			// running with the bag button disabled.
			yield return StartCoroutine(FinishCurrentBag());
			if(!CheckReprieve())
			{
				shiftEnded = true;
			}
			else
			{
				bagButton.DisableButton();
			}
			break;
		}
		case GameplayResult.EndShift_Immediate:
		{
			// A bag still in placement is reported finished before the shift ends, and any grocery
			// being dragged is dropped.
			if (bag != null && gameplayState == GameplayState.PLACEMENT)
			{
				EventManager.FireEvent(new EventBase(EventKind.EventBagFinished, bag.bagData));
			}
			Managers.GroceryDrag.StopDragging();
			shiftEnded = true;
			break;
		}
	
		
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Grants a reprieve only in a PowerSurge level with allowReprieve and a time limit goal that
	/// has time left. With reprieveTimeBonus 5 it adds 5 seconds and shows the reprieve text, a new
	/// line, then +5 with the seconds suffix and !. It also marks the goal inUse.
	/// </summary>
	bool CheckReprieve(){
		bool applied = false;
		if(levelType == LevelType.PowerSurge && allowReprieve )
		{
			BAG_GoalTimeLimit goalTimeLimit = FindObjectOfType(typeof(BAG_GoalTimeLimit)) as BAG_GoalTimeLimit;
			
			if(goalTimeLimit != null && goalTimeLimit.GetTime()>0)
			{
				string text = LanguageManager.String_TryGetValue("Level.4.EndlessRampage.Reprieve");
				if(reprieveTimeBonus>0)
				{
					scoringRules.ApplyTimeBonus(reprieveTimeBonus,false);
					text += "\n+"+reprieveTimeBonus+LanguageManager.String_TryGetValue("GamePlay.Scoring.Sec")+"!";
				}
				scoringRules.ShowBagVFX(0,text,0.4f);
				goalTimeLimit.inUse = true;
				applied = true;
			}
		}
		return applied;
	}
	
	public override void NewBag()
	{
		base.NewBag();
		bag.bagData.minimumFullnessPercent = bagFullnessThreshold;
	}
	
	
	/// <summary>
	/// The null checks let this answer before PlayShift sets customer; running out of groceries on
	/// both customer and conveyor counts as the end even before the last bag is finished.
	/// </summary>
	public override bool ReachedShiftEnd()
	{
		if (shiftEnded) return true;
		
		if (IsShiftFailed())
		{
			return true;
		}
		
		if (customer != null && conveyor != null && !customer.HasGroceries() && !conveyor.HasGroceries())
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Bags keep coming until the shift ends.
	/// </summary>
	public override bool ShouldSpawnNewBag()
	{
		if (shiftEnded)
		{
			return false;
		}
		return true;
	}
	#endregion
}
