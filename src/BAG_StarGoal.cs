/*
 * Base of the goal that earns a shift its stars. goalValue is the value counted during the shift
 * (score, items saved or destroyed, time), and each star needs a value given by GetStarValue. It
 * fills the HUD's stars as percents and runs the results screen's tally.
 */
using System.Collections;
using UnityEngine;

public class BAG_StarGoal : BAG_Goal {
	
	public float goalValue;
	/// <summary>
	/// How fast the results tally counts up, in units per second.
	/// </summary>
	public float tallySpeed = 100.0f;
	
	#region BAG_StarGoal Implementation
	
	public virtual float GetStarValue(int starIndex) {
		return 0.0f;
	}
	
	public virtual int GetStarsAchieved() {
		return 0;
	}
	
	public virtual void SetScoreLabelColor(Color color) {
	}
	
	public virtual IEnumerator DoResultsPanelTally(BAG_Results resultsScreen) {
		yield break;
	}
	
	public virtual void SkipTally() {
	}
	
	#endregion
	
	/// <summary>
	/// The value a star needs, as the results screen shows it.
	/// </summary>
	public virtual string GetFormattedStarValue(int starIndex) {
		return string.Empty;
	}
	
	/// <summary>
	/// Fills each star's progress from 0 to 1.
	/// </summary>
	public void GetStarPercents(ref float[] starPercents) {
	}
}
