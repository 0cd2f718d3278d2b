/*
 * What a reward popup's banner shows: nothing, a star count, a medal count, or a purchase badge.
 */
public enum RewardType
{
	None,
	Stars,
	Medals,
	Purchase
}
