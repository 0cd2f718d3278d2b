/*
 * The scoring rules of the rampage mode, added by it when the shift's object carries none.
 */
using UnityEngine;

public class BAG_RampageScoringHooks : BAG_BaseScoringRules
{
}
