/*
 * One row of the frenzy leaderboard list: its 1-based rank, the friend shown in it (null for an
 * empty row) and a brag button.
 */
using UnityEngine;

public class FrenzyLeaderboardEntry : MonoBehaviour
{
	public void SetIndex(int index)
	{
	}
	
	public void SetFriend(Friend friend)
	{
	}
	
	public void RemoveFriend()
	{
	}
	
	public Friend GetFriend()
	{
		return null;
	}
	
	public void ShowBragButton(bool show)
	{
	}
}
