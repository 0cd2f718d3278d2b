/*
 * Keeps the signed-in player and a friends list as static state, and turns login, friend, score
 * and profile-photo events into that state. State changes go through SetState, which raises
 * GameCenterStateChanged only when the state really changes. Friend and score requests hold
 * one-shot callbacks, which the matching loaded handler invokes once and then clears. Scores and
 * photos are not handed back on their own. They are written into the Friend objects already held,
 * matched by user id without regard to case. Failed logins also keep a retry count that is passed
 * to the profile settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameCenterControl
{
	// This class manages GameCenter and its communications.
	// 
	// Use GameCenterStateChanged to check when the login has
	// completed or has failed.
	
	public GameCenterControl()
	{
		
	}

	// Used to inform when the game center state has changed
	public static event Action<GameCenterControl.GameCenterState> GameCenterStateChanged;

	public enum GameCenterState
	{
		LoggedOut,
		LoggedIn,
	}
    
    /// <summary>
    /// Starts logged out and is changed only through SetState, so listeners hear of every
    /// transition.
    /// </summary>
    private static GameCenterState gameCenterState = GameCenterState.LoggedOut;
    private static Friend player = null;
    private static Friend[] friends = null;
    /// <summary>
    /// Maps a user id, taken from a photo's file name, to that photo's file URL; the first path
    /// seen for an id is kept.
    /// </summary>
    private static Dictionary<string, string> profileImagePaths= new Dictionary<string, string>();
    /// <summary>
    /// Counts failed logins whose error mentions cancellation, up to 3; a successful login resets
    /// it to 0.
    /// </summary>
    private static int authenticationAttempts = 0;
    
    /// <summary>
    /// One-shot listeners: OnFriendsLoaded and OnScoresLoaded invoke them once and then set them to
    /// null, and a new login or a logout drops any that are still pending.
    /// </summary>
    private static event Action<Friend[]> FriendsReceived;
    private static event Action<Friend[]> ScoresReceived;

	public static void Init()
	{
	}
	
	public static void Dispose()
	{
	}

    public static bool IsAvailable()
    {
		return false;
    }

    public static void ClearCallbacks()
    {
        FriendsReceived = null;
        ScoresReceived = null;
    }

    public static void Login()
    {
    }
    
    public static bool IsLoggedIn()
    {
        return false;
    }
    
    public static Friend GetPlayer()
    {
        if (IsLoggedIn())
        {
            return player;
        }

        return null;
    }

    public static void GetFriends(System.Action<Friend[]> pRequestCallback)
    {
    }

    public static void GetScores(System.Action<Friend[]> pRequestCallback, string pCustomizedLeaderboardId)
    {
    }

    public static void PostScore(int pScore, string pCustomizedLeaderboardId)
    {
    }

    public static void SendChallenge(int pScore, string pLeaderboardId,
            string[] playerIds, string message)
    {
    }

    private static void EnableGameCenterCallbacks()
    {
    }

    private static void DisableGameCenterCallbacks()
    {
    }

    /// <summary>
    /// Setting the current state again does nothing, so repeated authentication or logout notices
    /// raise no duplicate events.
    /// </summary>
    private static void SetState(GameCenterState pNewState)
    {
        if (gameCenterState != pNewState)
        {
            gameCenterState = pNewState;
            if (GameCenterStateChanged != null)
            {
                GameCenterStateChanged(gameCenterState);
            }
        }
    }
    
    public static GameCenterState GetState()
    {
        return gameCenterState;
    }

    /// <summary>
    /// Each friend's picture is released before the array is dropped, so later lookups find nothing
    /// until OnFriendsLoaded fills it again.
    /// </summary>
    private static void ClearFriends()
    {
        if (friends != null)
        {
            for (int i = 0; i < friends.Length; ++i)
            {
                friends[i].ClearPicture();
            }

            friends = null;
        }
    }

    private static void ClearPlayer()
    {
        if (player != null)
        {
            player.ClearPicture();
            player = null;
        }
    }

    private static Friend[] ParseFriends(List<GameCenterPlayer> pPlayers)
    {
        List<Friend> parsedFriends = new List<Friend>(pPlayers.Count);

        return parsedFriends.ToArray();
    }

    /// <summary>
    /// For each score, looks for its owner among the friends first and then the player, comparing
    /// ids without case; scores for unknown ids are ignored. Example: a score with value 1520 for
    /// "ABC", with a friend "abc" held, sets that friend's score to 1520 and plays to true.
    /// </summary>
    private static void ParseScores(List<GameCenterScore> pScores)
    {
        for (int i = 0; i < pScores.Count; ++i)
        {
            Friend userToUpdate = null;

            // Will search first by iterating over the list of friends because
            // it doesn't include the player. But will fallback to the player
            // if that's the score we are reporting.
            if (friends != null)
            {
                for (int j = 0; j < friends.Length; ++j)
                {
                    if (string.Compare(pScores[i].playerId, friends[j].userId, true) == 0)
                    {
                        userToUpdate = friends[j];
                        break;
                    }
                }
            }
            
            if (userToUpdate == null && player != null &&
                string.Compare(pScores[i].playerId, player.userId, true) == 0)
            {
                userToUpdate = player;
            }

            if (userToUpdate != null)
            {

                userToUpdate.score = (int)pScores[i].value;
                userToUpdate.plays = true;
            }
        }
    }

    /// <summary>
    /// The reset runs only on the first notice of a login; a repeat while already logged in changes
    /// nothing. It zeroes the retry count and drops the old player, friends and pending callbacks,
    /// then switches state last so listeners see the cleared data.
    /// </summary>
    private static void OnPlayerAuthenticated()
    {
        Debug.Log("GAMECENTER: Player authenticated.");
        if (GetState() != GameCenterState.LoggedIn)
        {
            authenticationAttempts = 0;
            Managers.Profile.Settings_SetGameCenterAttempts(authenticationAttempts);

            ClearPlayer(); // Clear old player object.
            ClearFriends(); // Clear old friends object.
            ClearCallbacks(); // Clear old callbacks.
            GetPlayer();
            SetState(GameCenterState.LoggedIn);
        }
    }

    /// <summary>
    /// Clears before switching state so listeners on LoggedOut find no leftover player or friends.
    /// </summary>
    private static void OnPlayerLoggedOut()
    {
        ClearPlayer(); // Clear player object.
        ClearFriends(); // Clear friends object.
        ClearCallbacks(); // Clear old callbacks.

        SetState(GameCenterState.LoggedOut);
    }

    /// <summary>
    /// The state drops to LoggedOut first. Only errors whose lowercased text contains "cancelled"
    /// add to the retry count, and the count stops at 3; other errors leave it unchanged.
    /// </summary>
    private static void OnPlayerFailedToAuthenticate(string pError)
    {
        Debug.Log("GAMECENTER: Player failed to authenticate: " + pError);
        SetState(GameCenterState.LoggedOut);

        if (authenticationAttempts < 3 && pError.ToLower().Contains("cancelled"))
        {
            authenticationAttempts += 1;
            Managers.Profile.Settings_SetGameCenterAttempts(authenticationAttempts);
        }
    }

    // Converts the Friends coming from the binding layer to a Friends array.
    private static void OnFriendsLoaded(System.Collections.Generic.List<GameCenterPlayer> pFriends)
    {
        // The old array's pictures are released before the new array replaces it, and then any
        // waiting friends request is answered once.
        ClearFriends(); // Clear old friends object.
        friends = ParseFriends(pFriends);

        if (FriendsReceived != null)
        {
            FriendsReceived(friends);
            FriendsReceived = null;
        }
    }

    // Converts the Scores coming from the binding layer to something that can be used
    // by the game.
    private static void OnScoresLoaded(List<GameCenterScore> pLoadedScores)
    {
        // Scores are written into the held Friend objects first, so the callback receives the
        // friends array rather than the raw scores, and it receives null if no friends were
        // loaded.
        ParseScores(pLoadedScores);

        if (ScoresReceived != null)
        {
            ScoresReceived(friends);
            ScoresReceived = null;
        }
    }

    private static void OnProfilePhotoLoaded(string pPath)
    {
        string newPath = "file://" + pPath;
        
        int lastSlashIndex = pPath.LastIndexOf('/')+1;
        int stringLength = pPath.LastIndexOf('.') - lastSlashIndex;
        string id = pPath.Substring(lastSlashIndex, stringLength);
        
        if (!profileImagePaths.ContainsKey(id))
        {
            profileImagePaths.Add(id, newPath);
        }

        // The player is checked only inside this block, so a photo for the player is applied only
        // while some friends array is held.
        if (friends != null)
        {
            Friend userToUpdate = null;
            for (int i = 0; i < friends.Length; ++i)
            {
                if (string.Compare(id, friends[i].userId, true) == 0)
                {
                    userToUpdate = friends[i];
                    break;
                }
            }

            if (userToUpdate == null && player != null &&
                string.Compare(id, player.userId, true) == 0)
            {
                userToUpdate = player;
            }

            if (userToUpdate != null)
            {
                userToUpdate.imagePath = newPath;
                userToUpdate.GetPicture(); // Trick to make it reload and display the new image.
            }
        }
    }
}
