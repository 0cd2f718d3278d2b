/*
 * The scoring rules of the single bag mode, added by it when the shift's object carries none. Its
 * star mode is TIME (the seconds the bag takes, lower is better) unless the level's scoring rules
 * set another.
 */
using UnityEngine;

public class BAG_SingleBagScoringHooks : BAG_BaseScoringRules
{
	public BAG_SingleBagScoringHooks()
	{
		starMode = StarMode.TIME;
	}
}
