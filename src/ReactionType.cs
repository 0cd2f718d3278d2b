/*
 * The face reactions a grocery can play. LookUp: nervous under a load. LookDown: sad as its bag
 * leaves.
 */
public enum ReactionType
{
	LookUp,
	LookDown
}
