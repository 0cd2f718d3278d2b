/*
 * One item of the pack select carousel: shows its pack's art and state (locked, progress, high score),
 * animates in and out with the screen and reacts to being snapped to the centre. The upsell and
 * "coming soon" items have no pack.
 */
using UnityEngine;

public class PackSelectIcon : MonoBehaviour
{
	const float SNAPPED_SCALE = 1.1f;

	public UIButton3D tapButton;
	public UIListItemContainer listContainer;
	public BAG_PackSelect packSelect;

	// The pack's title; pack items only
	public SpriteText titleLabel;
	// Where the pack's art, its type icon and its state (padlock or progress) are placed
	public Vector3 artPosition = new Vector3(0f, 0.5f, 0f);
	public Vector3 typePosition = new Vector3(1.5f, 2f, -0.1f);
	public Vector3 statePosition = new Vector3(0f, -1.5f, -0.2f);

	private ShiftPack pack;
	private GameObject stateObject;
	private AnimateScale scaleAnim;

	public void SetPack(ShiftPack pPack)
	{
		pack = pPack;
		AddChild(pack.packArtPrefab, artPosition);
		AddChild(pack.packTypePrefab, typePosition);
	}

	/// <summary>
	/// Null for the upsell and "coming soon" items.
	/// </summary>
	public ShiftPack GetPack()
	{
		return pack;
	}

	/// <summary>
	/// The title, and a padlock while the pack is locked (the purchase padlock when only a purchase
	/// opens it), else its progress: the high score of a one-shift pack, the share of shifts
	/// completed of the others.
	/// </summary>
	public void RefreshFromPackState()
	{
		if (pack == null)
		{
			return;
		}

		titleLabel.Text = LanguageManager.String_TryGetValue("Pack." + pack.packName + ".Title");

		if (stateObject != null)
		{
			Destroy(stateObject);
		}
		if (!pack.IsUnlocked())
		{
			bool iapLocked = pack.iapOnly || (BuildSettings.BuildVariant == HVBuildVariant.Lite && !pack.lite);
			stateObject = AddChild(iapLocked ? packSelect.iapPadlockPrefab : packSelect.padlockPrefab, statePosition);
		}
		else if (pack.shifts.Count == 1)
		{
			stateObject = AddChild(packSelect.highScorePrefab, statePosition);
			stateObject.GetComponentInChildren<SpriteText>().Text = string.Format("{0}", pack.shifts[0].highScore);
		}
		else
		{
			stateObject = AddChild(packSelect.percentagePrefab, statePosition);
			stateObject.GetComponentInChildren<SpriteText>().Text = string.Format("{0}%", pack.GetComplete() * 100 / pack.shifts.Count);
		}
	}

	public void AnimateIn()
	{
		transform.localScale = Vector3.zero;
		ScaleTo(Vector3.one, EZAnimation.backOut, 0.4f);
	}

	public void AnimateOut()
	{
		ScaleTo(Vector3.zero, EZAnimation.cubicIn, 0.3f);
	}

	public void SnappedTo()
	{
		ScaleTo(Vector3.one * SNAPPED_SCALE, EZAnimation.backOut, 0.2f);
	}

	public void SnappedAway()
	{
		ScaleTo(Vector3.one, EZAnimation.quadraticOut, 0.2f);
	}

	GameObject AddChild(GameObject pPrefab, Vector3 pLocalPosition)
	{
		GameObject go = Instantiate(pPrefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = pLocalPosition;
		go.transform.localScale = pPrefab.transform.localScale;
		return go;
	}

	void ScaleTo(Vector3 pScale, EZAnimation.Interpolator pInterpolator, float pDuration)
	{
		if (scaleAnim != null)
		{
			scaleAnim.Stop();
		}
		scaleAnim = AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, pScale, pInterpolator, pDuration, 0f);
	}
}
