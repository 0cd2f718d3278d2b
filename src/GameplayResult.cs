/*
 * What a mode does when an end condition is met: bag the current bag, bag it and end the shift, or
 * end the shift at once.
 */
public enum GameplayResult
{
	Autobag,
	Autobag_And_EndShift,
	EndShift_Immediate
}
