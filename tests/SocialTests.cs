/*
 * Tests the game's Facebook control and its other social services. On Facebook, the tests cover
 * sign-in and sign-out, friends split into players and invitees, invites and wall posts, score
 * posting and its retry. They also cover the Android options and pack-select buttons that open
 * OpenFeint, and what a SkyNet build reports after a shift. Each test seeds the Facebook data or
 * sets the platform before booting. Callbacks are checked right after each call, so the tests
 * expect them to have run by the time it returns.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class SocialTests : Shifts
{
	private static Dictionary<string, object> FacebookFriend(string id, string name, bool installed)
	{
		// A friend entry as a dictionary with an id, a name and an installed flag.
		return new Dictionary<string, object> { { "id", id }, { "name", name }, { "installed", installed } };
	}

	[Fact]
	public void FacebookSignsInWithFriendsInvitesAndPostsAndSignsOut()
	{
		// The friend who has the game installed is expected among the players, and the other among
		// those who can be invited.
		Facebook.friends.Add(FacebookFriend("101", "Ann", true));
		Facebook.friends.Add(FacebookFriend("102", "Bob", false));
		BootToMainMenu();
		List<FacebookControl.FacebookState> states = new List<FacebookControl.FacebookState>();
		// The final assert expects exactly two state changes: LoggedIn, then LoggedOut.
		FacebookControl.FacebookStateChanged += states.Add;

		FacebookControl.Login();
		Friend[] playing = null, invitable = null;
		FacebookControl.GetFriends(false, (p, i) => { playing = p; invitable = i; });
		Friend me = null;
		FacebookControl.GetMe(false, f => me = f);
		Assert.Equal("Ann", Assert.Single(playing).name);
		Assert.Equal("Bob", Assert.Single(invitable).name);
		Assert.Equal(Facebook.userName, me.name);
		Assert.True(me.isPlayer);

		FacebookControl.InviteFriend(invitable[0]);
		bool shared = false;
		FacebookControl.PostToWall(ok => shared = ok);
		Assert.True(shared);
		// The dialogs are kept in order: the invite to friend 102 comes first, then the feed post.
		Assert.Equal("apprequests", FacebookAndroid.dialogs[0].method);
		Assert.Equal("102", FacebookAndroid.dialogs[0].parameters["to"]);
		Assert.Equal("Come and bag groceries with me!", FacebookAndroid.dialogs[0].parameters["message"]);
		Assert.Equal("feed", FacebookAndroid.dialogs[1].method);

		FacebookControl.Logout();
		Assert.False(FacebookControl.IsLoggedIn());
		Assert.Equal(new[] { FacebookControl.FacebookState.LoggedIn, FacebookControl.FacebookState.LoggedOut }, states);
	}

	[Fact]
	public void AFacebookScoreIsPostedOnlyWhenHigherAndOnlyWhenSignedIn()
	{
		Facebook.friends.Add(FacebookFriend("101", "Ann", true));
		Facebook.scores["101"] = 30;
		BootToMainMenu();
		bool? posted = null;
		FacebookControl.PostScore(50, ok => posted = ok);
		// Before sign-in, the callback gets false and no score is stored for the user.
		Assert.False(posted);
		Assert.False(Facebook.scores.ContainsKey(Facebook.userId));

		FacebookControl.Login();
		FacebookControl.PostScore(50, ok => posted = ok);
		Assert.True(posted);
		FacebookControl.PostScore(20, null);
		// The lower score of 20 leaves the stored 50 in place.
		Assert.Equal(50, Facebook.scores[Facebook.userId]);

		// Asked afresh, Facebook answers with the scores posted for the game.
		Friend me = null;
		Friend[] playing = null;
		// Passing true asks Facebook afresh instead of reusing the earlier answers.
		FacebookControl.GetMe(true, f => me = f);
		FacebookControl.GetFriends(true, (p, i) => playing = p);
		Assert.Equal(50, me.score);
		Assert.Equal(30, playing[0].score);
	}

	[Fact]
	public void AScorePostThatFailedIsPostedByItsRetryAndAFailedFriendsRequestHoldsNoLaterOne()
	{
		Facebook.friends.Add(FacebookFriend("101", "Ann", true));
		BootToMainMenu();
		FacebookControl.Login();
		// Fetched with no one waiting for them.
		FacebookControl.GetFriends(false, null);

		// Both requests fail while offline, and the connection is back before the retry is tapped.
		Facebook.offline = true;
		bool? posted = null;
		FacebookControl.PostScore(50, ok => posted = ok);
		Friend[] playing = null;
		FacebookControl.GetFriends(true, (p, i) => playing = p);
		Facebook.offline = false;

		GenericPopup retry = null;
		Assert.True(PlayerLoop.RunUntil(() => (retry = (GenericPopup)Object.FindObjectOfType(typeof(GenericPopup))) != null && Managers.Game.inputActive, 5f));
		// The retry popup's left button posts the score again, and this time the callback gets
		// true.
		Tap(retry.leftButton);
		Assert.True(posted);
		Assert.Equal(50, Facebook.scores[Facebook.userId]);
		// After the failed refresh, a request that does not refresh still answers with the one
		// friend.
		FacebookControl.GetFriends(false, (p, i) => playing = p);
		Assert.Equal("Ann", Assert.Single(playing).name);
	}

	[Fact]
	public void OnAndroidTheOptionsOpenTheOpenFeintDashboardAndPackSelectAPacksLeaderboard()
	{
		Application.platform = RuntimePlatform.Android;
		OpenPackSelect();
		// One frame lets the pack-select screen settle on pack 4 before its leaderboard button is
		// tapped.
		SwipeTo(4);
		PlayerLoop.Frame();
		Tap(PackSelect.leaderboardsButton);
		Assert.Equal(SocialGamingManager.OPENFEINT_LEADERBOARD_ULTIMATEBAGGER, OpenFeintFacade.lastOpened);

		Tap(PackSelect.backButton);
		WaitForState(GameState.MAIN_MENU);
		Press(Menu.optionsButton);
		Tap(OptionsButton("ui_options_openfeint"));
		Assert.Equal("Dashboard", OpenFeintFacade.lastOpened);
	}

	[Fact]
	public void InASkyNetBuildAShiftReportsTheTotalsAndItsResultsShowThePacksLeaderboard()
	{
		BuildSettings.BuildTarget = HVBuildTarget.SkyNet;
		SkyNet.enabled = true;
		StartShift(6, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 1, 0);
		BAG_Results results = WaitForResults();

		// Each report is compared as a (leaderboard name, value) tuple against the profile's
		// current totals.
		Assert.Contains(("BAGIT_STARS_TOTAL", Managers.Profile.GetTotalStarsEarned()), SkyNet.reportedScores);
		Assert.Contains(("BAGIT_MEDALS_TOTAL", Managers.Profile.GetTotalMedalsEarned()), SkyNet.reportedScores);
		Tap(results.leaderboardButton);
		// The results card's leaderboard button shows pack 6's SkyNet leaderboard.
		Assert.Equal(SocialGamingManager.SKYNET_LEADERBOARD_POWERSURGE, SkyNet.lastShown);
	}
}
