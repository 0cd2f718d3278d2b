/*
 * Which popup prefab PopupManager shows for a queued PopupData.
 */
public enum PopupType
{
	Generic,
	IAP,
	Reward,
	Coin,
	Tutorial,
	AdFree,
	AdFreeSeedy
}
