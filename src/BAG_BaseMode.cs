/*
 * Base of the gameplay modes (multi bag, rampage, single bag, frenzy). It holds the shift's data,
 * its goals, customers, bag, grid and conveyor, and runs a shift through the hooks the modes
 * override: Initialize, Enabled/Disabled, SetupEnvironment, SetupHUD, then StartShift, PlayShift
 * and EndShift, with EndConditionMet and OnBagFinished reacting to goals and finished bags.
 */
using System.Collections;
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
	/// The medal goals.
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
	
	#region Hooks
	
	protected virtual void Initialize()
	{
	}
	
	protected virtual void Enabled()
	{
	}
	
	protected virtual void Disabled()
	{
	}
	
	protected virtual void SetupEnvironment()
	{
	}
	
	protected virtual void SetupHUD()
	{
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
	
	protected virtual IEnumerator EndConditionMet(BAG_Goal endCondition)
	{
		yield break;
	}
	
	protected virtual void OnBagFinished(EventBase evt)
	{
	}
	
	#endregion
	
	#region Bags
	
	protected IEnumerator FinishCurrentBag()
	{
		yield break;
	}
	
	public virtual void NewBag()
	{
	}
	
	public virtual bool ReachedShiftEnd()
	{
		return false;
	}
	
	public abstract bool ShouldSpawnNewBag();
	
	public bool IsShiftFailed()
	{
		return false;
	}
	
	#endregion
}
