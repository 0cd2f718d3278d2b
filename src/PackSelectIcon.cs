/*
 * One item of the pack select carousel: shows its pack's art and state (locked, stars, high score),
 * animates in and out with the screen and reacts to being snapped to the centre. The upsell and
 * "coming soon" items have no pack.
 */
using UnityEngine;

public class PackSelectIcon : MonoBehaviour
{
	public UIButton3D tapButton;
	public UIListItemContainer listContainer;
	public BAG_PackSelect packSelect;

	public void SetPack(ShiftPack pPack)
	{
	}

	/// <summary>
	/// Null for the upsell and "coming soon" items.
	/// </summary>
	public ShiftPack GetPack()
	{
		return null;
	}

	public void RefreshFromPackState()
	{
	}

	public void AnimateIn()
	{
	}

	public void AnimateOut()
	{
	}

	public void SnappedTo()
	{
	}

	public void SnappedAway()
	{
	}
}
