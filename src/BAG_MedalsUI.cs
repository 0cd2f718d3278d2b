/*
 * The row of a shift's two medals on the intro and results cards: Setup shows the medals earned
 * before the shift, ShowMedals animates the ones newly earned.
 */
using System.Collections;
using UnityEngine;

public class BAG_MedalsUI : MonoBehaviour
{
	const float MEDAL_APPEAR_TIME = 0.4f;

	public PackedSprite silverMedal;
	public PackedSprite goldMedal;

	public void Setup(ShiftData pShiftData)
	{
		silverMedal.Hide(!pShiftData.earnedSilverMedal);
		goldMedal.Hide(!pShiftData.earnedGoldMedal);
	}

	public IEnumerator ShowMedals(ShiftData pStartShiftData, ShiftData pEndShiftData)
	{
		if (pEndShiftData.earnedSilverMedal && !pStartShiftData.earnedSilverMedal)
		{
			yield return StartCoroutine(ShowMedal(silverMedal));
		}
		if (pEndShiftData.earnedGoldMedal && !pStartShiftData.earnedGoldMedal)
		{
			yield return StartCoroutine(ShowMedal(goldMedal));
		}
	}

	IEnumerator ShowMedal(PackedSprite pMedal)
	{
		Vector3 scale = pMedal.transform.localScale;
		pMedal.transform.localScale = Vector3.zero;
		pMedal.Hide(false);
		AnimateScale.Do(pMedal.gameObject, EZAnimation.ANIM_MODE.To, scale, EZAnimation.backOut, MEDAL_APPEAR_TIME, 0f);
		yield return new WaitForSeconds(MEDAL_APPEAR_TIME);
	}
}
