/*
 * One row of the frenzy leaderboard list: its 1-based rank, the friend shown in it (null for an
 * empty row) with their name and score, a brag button, and an invite button on the row of a
 * friend who does not play yet.
 */
using UnityEngine;

public class FrenzyLeaderboardEntry : MonoBehaviour
{
	public SpriteText rankLabel;
	public SpriteText nameLabel;
	public SpriteText scoreLabel;
	public GameObject bragButton;
	public UIButton3D inviteButton;
	
	private Friend friend;
	
	void Awake()
	{
		inviteButton.SetInputDelegate(InviteButtonDelegate);
		RemoveFriend();
	}
	
	public void SetIndex(int index)
	{
		rankLabel.Text = index.ToString();
	}
	
	public void SetFriend(Friend pFriend)
	{
		friend = pFriend;
		nameLabel.Text = friend.name;
		scoreLabel.Text = friend.plays ? Util.FormatScore(friend.score) : string.Empty;
		inviteButton.gameObject.SetActive(!friend.plays);
	}
	
	public void RemoveFriend()
	{
		friend = null;
		nameLabel.Text = string.Empty;
		scoreLabel.Text = string.Empty;
		inviteButton.gameObject.SetActive(false);
		ShowBragButton(false);
	}
	
	public Friend GetFriend()
	{
		return friend;
	}
	
	public void ShowBragButton(bool show)
	{
		bragButton.SetActive(show);
	}
	
	void InviteButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			FacebookControl.InviteFriend(friend);
		}
	}
}
