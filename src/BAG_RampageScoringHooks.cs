/*
 * The scoring rules of the rampage mode, added by it when the shift's object carries none. Its
 * star mode is SAVE (groceries bagged before the time runs out) unless the level's scoring rules
 * set another.
 */
using UnityEngine;

public class BAG_RampageScoringHooks : BAG_BaseScoringRules
{
	public BAG_RampageScoringHooks()
	{
		starMode = StarMode.SAVE;
	}
}
