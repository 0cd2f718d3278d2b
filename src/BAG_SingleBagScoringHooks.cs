/*
 * The scoring rules of the single bag mode, added by it when the shift's object carries none.
 */
using UnityEngine;

public class BAG_SingleBagScoringHooks : BAG_BaseScoringRules
{
}
