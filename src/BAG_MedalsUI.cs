/*
 * The row of a shift's two medals on the intro and results cards: Setup shows the medals earned
 * before the shift, ShowMedals animates the ones newly earned.
 */
using System.Collections;
using UnityEngine;

public class BAG_MedalsUI : MonoBehaviour
{
	public void Setup(ShiftData pShiftData)
	{
	}

	public IEnumerator ShowMedals(ShiftData pStartShiftData, ShiftData pEndShiftData)
	{
		yield break;
	}
}
