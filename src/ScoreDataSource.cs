/*
 * Where a friend's score came from.
 */
public enum ScoreDataSource
{
	Facebook,
	GameCenter
}
