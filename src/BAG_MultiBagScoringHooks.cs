/*
 * The scoring rules of the multi bag mode, added by it when the shift's object carries none. Its
 * star mode is SCORE unless the level's scoring rules set another.
 */
using UnityEngine;

public class BAG_MultiBagScoringHooks : BAG_BaseScoringRules
{
	public BAG_MultiBagScoringHooks()
	{
		starMode = StarMode.SCORE;
	}
}
