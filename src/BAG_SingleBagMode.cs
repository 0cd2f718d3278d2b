/*
 * Runs a shift that packs one customer's groceries into a single bag. ShouldSpawnNewBag always
 * refuses a new bag, and the first finished bag ends the shift. PlayShift feeds the conveyor from
 * customers[0] until shiftEnded is set. With autobagAtEnd, the final grocery settling finishes the
 * bag.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BagIt_Modes/Single Bag Mode")] 
public class BAG_SingleBagMode : BAG_BaseMode
{
   private BAG_Customer customer;

   public bool autobagAtEnd = true;

   #region Overridden Hooks

	/// <summary>
	/// Scoring rules already on this object win over the single bag defaults, which are added only
	/// when none are found.
	/// </summary>
	protected override void Initialize()
   	{	
		scoringRules = GetComponent<BAG_BaseScoringRules>();
		if (scoringRules == null)
		{
			scoringRules = gameObject.AddComponent<BAG_SingleBagScoringHooks>();
		}
		
		base.Initialize();
	}
	
 	protected override void SetupEnvironment()
	{
		// Music
		AudioClip[] musicTrack = null;
		if (puzzleMode)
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
		
    	EventManager.AddListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}
	
	
	protected override void Disabled()
	{
    	base.Disabled();
	
    	EventManager.RemoveListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}
	
	#region Overridden Timers
	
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
			Debug.LogError("No customers defined!  A customer is needed to act as a source of groceries.");
			yield break;
		}
		
		customer.BeginCustomer();
		gameplayState = GameplayState.PLACEMENT;
		
		// Feeds at most one grocery a frame while the customer has any; the loop stops only once
		// shiftEnded is set, as OnBagFinished does.
		while (!shiftEnded)
		{
			if (customer.HasGroceries() && conveyor.ReadyToSpawnGrocery())
			{
				conveyor.SpawnGrocery(customer.GetNextGroceryObject());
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
	
	public void OnFinalGrocerySettled(EventBase evt)
	{
		// Skipped once the shift has ended, so a late settle event does not start bagging again.
		if (autobagAtEnd && !shiftEnded)
		{
			StartCoroutine(FinishCurrentBag());
		}
	}
	#endregion
	
	#region Overridden Scoring
	protected override void OnBagFinished(EventBase evt)
	{
		base.OnBagFinished(evt);
		
		// Any finished bag ends the shift, since no second bag is ever spawned.
		shiftEnded = true;
	}
	#endregion
	

	#endregion

	#region implemented abstract members of BAG_BaseMode
	/// <summary>
	/// True once both the customer and the conveyor are out of groceries, even if the bag is not
	/// yet finished.
	/// </summary>
	public override bool ReachedShiftEnd ()
	{
		if (shiftEnded) return true;
		
		if (!customer.HasGroceries() && !conveyor.HasGroceries())
		{
			return true;
		}
		return false;
	}
	
	public override bool ShouldSpawnNewBag ()
	{
		return false;
	}
	#endregion
}
