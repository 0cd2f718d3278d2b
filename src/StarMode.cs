/*
 * What a shift's star goal counts: score, groceries saved, groceries destroyed, or time.
 */
public enum StarMode
{
	SCORE,
	SAVE,
	DESTROY,
	TIME
}
