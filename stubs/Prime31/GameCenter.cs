// Stand-in for Prime31's Game Center data types: only the fields the game reads.
public class GameCenterPlayer
{
}

public class GameCenterScore
{
	public string playerId;
	public long value;
}

public class GameCenterAchievement
{
	public string identifier;
	public bool completed;
}
