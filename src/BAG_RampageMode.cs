/*
 * Runs a rampage shift: the groceries of customers[0] feed the conveyor while the player bags. The
 * shift ends when there is no bag, when the bag, the customer and the conveyor are all empty, or
 * through an end condition. In an EndlessRampage level with allowReprieve, an ending end condition
 * or a request for a new bag can instead keep the shift going while the time limit goal still has
 * time.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BagIt_Modes/Rampage Mode")] 
public class BAG_RampageMode : BAG_BaseMode
{
	public bool allowReprieve = false;
	public float reprieveTimeBonus = 0.0f;

	private BAG_Customer customer;
   #region Overridden Hooks

	protected override void Initialize()
   	{	
		scoringRules = GetComponent<BAG_BaseScoringRules>();
		if (scoringRules == null)
		{
			scoringRules = gameObject.AddComponent<BAG_RampageScoringHooks>();
		}
		
		base.Initialize();
	}

	protected override void Enabled()
	{
    	base.Enabled();
	}
	
	
	protected override void Disabled()
	{
    	base.Disabled();
	}


	protected override void SetupEnvironment()
	{
		// After base.SetupEnvironment, each direct child of backgroundGO that has a SpriteRoot is
		// tinted red.
		base.SetupEnvironment();
		// Music
		AudioClip[] musicTrack = new AudioClip[] { (AudioClip)ResourceManager.rampageBundle.RetrieveAsset("mus_rampage") };
		Managers.Audio.PlayMusicSequence("level.rampage", null, musicTrack, true, 0.5f, false);
		
		foreach (Transform child in backgroundGO.transform)
		{
			SpriteRoot cachedSpriteRoot = child.GetComponent<SpriteRoot>();
			if (cachedSpriteRoot != null)
			{	
				cachedSpriteRoot.SetColor(Color.red);
			}
		}
	}
	
	protected override IEnumerator StartShift()
	{
		BAG_HUD.instance.Show();
		yield return null;
	}
	
	protected override IEnumerator PlayShift()
	{
		customer = customers[0];
		if (customer == null)
		{
			Debug.LogError("No customers defined!  A customer is needed.");
			yield break;
		}
		
		customer.BeginCustomer();
		gameplayState = GameplayState.PLACEMENT;
		
		while (!shiftEnded)
		{
			// Spawns at most one grocery a frame while the customer still has groceries.
			if (customer.HasGroceries() && conveyor.ReadyToSpawnGrocery())
			{
				conveyor.SpawnGrocery(customer.GetNextGroceryObject());
			}
			// The shift ends on its own when there is no bag, or when the bag is empty and no
			// groceries remain with the customer or on the conveyor.
			if (bag == null || (bag.bagData.groceries.Count == 0 && !customer.HasGroceries() && !conveyor.HasGroceries()))
			{
				shiftEnded = true;
			}
			yield return null;
		}	
		customer.EndCustomer();

		finishedCustomers[currentCustomerIndex] = customer.customerData;
	}

	protected override IEnumerator EndShift()
	{
		BAG_HUD.instance.Hide();
		yield return null;
	}


	protected override  IEnumerator EndConditionMet(BAG_Goal endCondition)
	{
		// The fail type is set before the shiftEnded check, so it is recorded even when the shift
		// is already over.
		if (endCondition.gameplayResult == GameplayResult.EndShift_Immediate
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
			// Waits for the bag to finish; a reprieve keeps the shift running instead of ending
			// it.
			yield return StartCoroutine(FinishCurrentBag());
			if(!CheckReprieve(true))
			{
				shiftEnded = true;
			}
			break;
		}
		case GameplayResult.EndShift_Immediate:
		{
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
	/// Only an EndlessRampage level with allowReprieve and a time limit goal that has time left
	/// gets a reprieve. With showVFX false there is no time bonus or message, but inUse is still
	/// set and true is returned.
	/// </summary>
	bool CheckReprieve(bool showVFX){
		bool applied = false;
		if(levelType == LevelType.EndlessRampage && allowReprieve)
		{
			BAG_GoalTimeLimit goalTimeLimit = FindObjectOfType(typeof(BAG_GoalTimeLimit)) as BAG_GoalTimeLimit;
			
			if(goalTimeLimit != null && goalTimeLimit.GetTime()>0)
			{
				if(showVFX){
					string text = LanguageManager.String_TryGetValue("Level.4.EndlessRampage.Reprieve");
					if(reprieveTimeBonus>0)
					{
						scoringRules.ApplyTimeBonus(reprieveTimeBonus,false);
						text += "\n+"+reprieveTimeBonus+LanguageManager.String_TryGetValue("GamePlay.Scoring.Sec")+"!";
					}
					scoringRules.ShowBagVFX(0,text,0.4f);
				}
				goalTimeLimit.inUse = true;
				applied=true;
			}
		}
		return applied;
	}
	
	#region Level-Specific Functions
	/// <summary>
	/// A new bag is allowed only through a silent reprieve, which also puts play back into
	/// placement.
	/// </summary>
	public override bool ShouldSpawnNewBag()
	{
		if (CheckReprieve(false))
		{
			gameplayState = GameplayState.PLACEMENT;
			return true;
		}
		return false;

	}
	
	private void EnterPlacementMode()
	{
		gameplayState = GameplayState.PLACEMENT;
	}
	#endregion
	
   #endregion
}
