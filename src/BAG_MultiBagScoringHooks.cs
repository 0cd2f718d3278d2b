/*
 * The scoring rules of the multi bag mode, added by it when the shift's object carries none.
 */
using UnityEngine;

public class BAG_MultiBagScoringHooks : BAG_BaseScoringRules
{
}
