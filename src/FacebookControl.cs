using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Provides our Facebook functionality.
/// </summary>
public class FacebookControl
{
    private static bool performingLoginProcess = false ;
	/// <summary>
	/// Indicates what is going on with Facebook.
	/// </summary>
	public enum FacebookState
	{
		/// <summary>
		/// Indicates there's no session data on Facebook within the game.
		/// </summary>
		LoggedOut,
		
		/// <summary>
		/// Indicates there is a session with Facebook.
		/// </summary>
		LoggedIn,
		
		/// <summary>
		/// Indicates the Session has expired.
		/// </summary>
		Disconnected
    }
	
	/// <summary>
	/// The identifier that represents our Facebook app.
	/// </summary>
	public const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID" ;

	/// <summary>
	/// The secret to our Facebook app.
	/// </summary>
	private const string FACEBOOK_APP_SECRET = "YOUR_FACEBOOK_APP_SECRET" ;
    
    public const string iPhoneSuffix = "iphone";
    public const string iPadSuffix = "ipad";
    public const string liteSuffix = "lite";
    public const string chinaSuffix = "chi";

	/// <summary>
	/// The URL to the post icon.
	/// </summary>
    private const string FACEBOOK_ICON_URL = "http://games.example/filevault/games/bagit/"+ "BagIt_SeedyCoins" + ".png";

	/// <summary>
	/// The URL to where this app can be downloaded.
	/// </summary>
    private const string FACEBOOK_UPSELL_URL = "http://www.games.example/fb01share";
    
    
    
	/// <summary>
	/// The current history of the Facebook session.
	/// </summary>
    private static FacebookControl.FacebookState facebookState = FacebookState.LoggedOut;
    
    private static bool showRetryPostScorePopup = true;

	/// <summary>
	/// The set of permissions we require the user to give us.
	/// </summary>
	private static readonly string[] readPermissions = new string[]
	{
			"user_games_activity",
			"friends_games_activity",
	} ;

    private static readonly string[] publishPermissions = new string[]
    {
        "publish_actions",
    };

    /// <summary>
    /// Raised when the current session changes between LoggedIn and LoggedOut.
    /// </summary>
    public static event Action<FacebookState> FacebookStateChanged;

	/// <summary>
	/// Raised when our app performs a Facebook share.
	/// </summary>
	private static Action<bool> FacebookShared;
	
	/// <summary>
	/// Raised when our app receives the current set of friends.
	/// </summary>
    public static event Action<Friend[], Friend[]> FriendsReceived;

	/// <summary>
	/// The cache of the user's fields.
	/// </summary>
	private static Friend me = null ;

	/// <summary>
	/// The cache of the current playing-friends.
	/// </summary>
	private static Friend[] playingFriendsArray = null ;

	/// <summary>
	/// The cache of the current inviteless-friends.
	/// </summary>
	private static Friend[] inviteFriendsArray = null ;
	
	/// <summary>
	/// Initializes Facebook ! YEEHAW!
	/// </summary>
	public static void Init()
	{
        EnableFacebookCallbacks();
        FacebookAndroid.init(true);
		if (IsLoggedIn())
        {
            SetState(FacebookState.LoggedIn);
		} 
        else
        {
            SetState(FacebookState.LoggedOut);
		}
	}

	/// <summary>
	/// Disposes this object.
	/// </summary>
	public static void Dispose()
	{
        DisableFacebookCallbacks();
	}
    /// <summary>
    /// Clears all of the subscriptions to the members of Facebook.
    /// </summary>
    public static void ClearCallbacks()
    {
        FriendsReceived = null;
    }


	/// <summary>
	/// Logs this person into Facebook.
	/// </summary>
	public static void Login()
	{
            performingLoginProcess = true;
            FacebookAndroid.loginWithReadPermissions(readPermissions);
	}
	
	/// <summary>
	/// Logs this person out of facebook. Garbage collects the session data.
	/// </summary>
	public static void Logout()
	{
		FacebookAndroid.logout();
        SetState(FacebookState.LoggedOut);
        Managers.Profile.FbLeaderboard_Initial_Set(true);
        me = null;
        playingFriendsArray = null;
        inviteFriendsArray = null;
        if(Managers.Game.currentShift != null)
        {
            if (Managers.Game.currentShift.gameplayState == GameplayState.Stopped)
            {
                AnalyticsManager.Facebook_Logout(AnalyticsManager.AnalyticsLevelScreen.Intro);
            }
            else
            {
                AnalyticsManager.Facebook_Logout(AnalyticsManager.AnalyticsLevelScreen.Results);
            }
        }
	}

	/// <summary>
	/// Determines whether this instance is logged into Facebook.
	/// </summary>
	public static bool IsLoggedIn()
	{
        return FacebookAndroid.isSessionValid();
	}

	/// <summary>
	/// Requests Facebook re-authorization (permission).
	/// </summary>
	public static void Reauthorize()
	{
        performingLoginProcess = true;
        FacebookAndroid.reauthorizeWithReadPermissions(readPermissions);
        FacebookAndroid.reauthorizeWithPublishPermissions(publishPermissions, FacebookSessionDefaultAudience.Everyone);
	}
	
	/// <summary>
	/// Gets the friends, and triggers the OnFriendsReceived if it hasn't happened before.
	/// </summary>
	/// <param name="pForceUpdate">If set to <c>false</c> use the cached result; otherwise, re-query Facebook?</param>
	/// <param name="pRequestCallback">A blind callback to invoke when we've finished requesting the friends list.</param>
	public static void GetFriends(bool pForceUpdate, Action<Friend[], Friend[]> pRequestCallback)
	{
		if (pRequestCallback != null)
        {
			FriendsReceived += pRequestCallback ;
		}

		if (FriendsReceived != null && FriendsReceived.GetInvocationList().Length > 1)
        {
			return ;
		}

		if (playingFriendsArray == null
		    || inviteFriendsArray == null
		    || pForceUpdate)
		{
            RequestFriends();
		}
		else if (FriendsReceived != null)
		{
			FriendsReceived(playingFriendsArray, inviteFriendsArray);
			FriendsReceived = null;
		}
	}

	/// <summary>
	/// Gets my Friend. (ME!)
	/// </summary>
	/// <param name="pForceUpdate">If set to <c>false</c> use the cached result; otherwise, re-query Facebook?</param>
	/// <param name="pRequestCallback">A callback to fire when the Result has been acquired.</param>
	public static void GetMe(bool pForceUpdate, Action<Friend> pRequestCallback)
	{
		if (me != null && !pForceUpdate)
		{
			pRequestCallback(me);
		}
		else
		{
			RequestMe(pRequestCallback);
		}
	}

	/// <summary>
	/// Sends this person's score to Facebook to be counted towards whatever score should be counted, for this person.
	/// </summary>
	/// <param name="pScore">The score</param>
	/// <param name="pRequestCallback">A blind callback to fire when the score has been sent.</param>
	public static void PostScore(int pScore, Action<bool> pRequestCallback)
	{
		if (!IsLoggedIn())
        {
			if (pRequestCallback != null)
            {
				pRequestCallback(false);
			}
			return ;
		}

		GetMe(false, delegate(Friend me){
			if (me.score < pScore)
			{
                RequestPostScore(pScore, pRequestCallback);
			}
			else if (pRequestCallback != null)
			{
				pRequestCallback(false);
			}
		} );
	}

	/// <summary>
	/// Gets this person's score.
	/// </summary>
	/// <param name="pUserId">The person's identifier</param>
	/// <param name="pRequestCallback">A callback to invoke when the score is received.</param>
	public static void GetScore(string pUserId, Action<string, int> pRequestCallback)
	{
        RequestGetScore(pUserId, pRequestCallback);
	}


	/// <summary>
	/// Invites a person to play with this person.
	/// </summary>
	/// <param name="pFriend">The person to invite to play.</param>
    public static void InviteFriend(Friend pFriend)
    {
        AnalyticsManager.Facebook_Invite();
        if (pFriend != null)
        {
            string inviteMessage = LanguageManager.String_GetValue("Facebook.Post.Invite", "EN");
            Dictionary<string, string> parameters = new Dictionary<string, string>()
			{
				{ "title", LanguageManager.String_TryGetValue("Leaderboard.Invite") },
				{ "message", inviteMessage },
                {"to", pFriend.userId },
			} ;
            FacebookAndroid.showDialog("apprequests", parameters);

        }
    }
    
    /// <summary>
    /// Posts the current score to this person's wall.
    /// </summary>
    /// <param name="onPostToWall">Callback to invoke when posting has completed or failed.</param>
    public static void PostToWall(Action<bool> onPostToWall)
    {
        // The callback.
        FacebookShared = onPostToWall;
        
        Dictionary<string, string> parameters = new Dictionary<string, string>()
        {
            { "link", FACEBOOK_UPSELL_URL },
            { "name", LanguageManager.String_TryGetValue("Facebook.Post.Title") },
            { "caption", LanguageManager.String_TryGetValue("Facebook.Post.Caption") },
            { "description", LanguageManager.String_TryGetValue("Facebook.Post.Promo.1") },
            { "picture", FACEBOOK_ICON_URL },
        };
        
        FacebookAndroid.showDialog("feed", parameters);
    }

	/// <summary>
	/// Posts the current score to this person's friends' walls.
	/// </summary>
	/// <param name="onPostToFriends">Callback to invoke when posting has completed or failed.</param>
	public static void PostToFriends(Action<bool> onPostToFriends)
	{
        // The callback.
        FacebookShared = onPostToFriends;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>()
		{
            { "title", LanguageManager.String_TryGetValue("Leaderboard.Invite") },
            { "message", LanguageManager.String_TryGetValue("Facebook.Post.Promo.3") },
		} ;

        FacebookAndroid.showDialog("apprequests", parameters);	
    }
    
    #region Callbacks.
	/// <summary>
	/// Enables the Facebook callbacks raised by Prime31.FacebookManager.
	/// </summary>
    private static void EnableFacebookCallbacks()
    {
        // Subscribe to the FacebookManager's events.
        FacebookManager.sessionOpenedEvent += OnSessionOpened;
        FacebookManager.loginFailedEvent += OnFacebookLoginFailed;
        FacebookManager.reauthorizationSucceededEvent += OnFacebookReauthorizationSucceeded;
        FacebookManager.reauthorizationFailedEvent += OnFacebookReauthorizationFailed;
        FacebookManager.dialogCompletedWithUrlEvent += OnFacebookDialogCompletedWithUrl;
        FacebookManager.dialogFailedEvent += OnFacebookDialogFailed;
    }

	/// <summary>
	/// Disables the facebook callbacks.
	/// </summary>
	private static void DisableFacebookCallbacks()
	{
		// Unsubscribe from the FacebookManager's events.
		FacebookManager.sessionOpenedEvent -= OnSessionOpened;
		FacebookManager.loginFailedEvent -= OnFacebookLoginFailed;
		FacebookManager.reauthorizationSucceededEvent -= OnFacebookReauthorizationSucceeded;
		FacebookManager.reauthorizationFailedEvent -= OnFacebookReauthorizationFailed;
		FacebookManager.dialogCompletedWithUrlEvent -= OnFacebookDialogCompletedWithUrl;
		FacebookManager.dialogFailedEvent -= OnFacebookDialogFailed;
	}
    #endregion
    #region FriendList
	/// <summary>
	/// Rquests the current set of friends. If the friend does not have the app installed, then it is an "invite only friend".
	/// </summary>
    private static void RequestFriends()
    {
        if (me == null)
        {
            RequestMe(delegate(Friend friend) {
                RequestFriends();
            });
            return;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>()
		{
			{ "fields", "name,installed,picture,scores" },
		} ;
		Facebook.instance.graphRequest("me/friends", HTTPVerb.GET, parameters, OnReceivedFriends) ;
    }

	/// <summary>
	/// Raised when Facebook has replied with a list of friends.
	/// </summary>
	/// <param name="pError">The error, if any.</param>
	/// <param name="pResult">The result.</param>
    private static void OnReceivedFriends(string pError, object pResult)
    {
		if (DidErrorOccur(pError, pResult))
        {
			// Waiting callers are let go unless HandleError retries the request.
			Action<Friend[], Friend[]> waiting = FriendsReceived;
			FriendsReceived = null;
			HandleError(pError, pResult, delegate() {
                FriendsReceived += waiting;
                RequestFriends();
			} );
			return ;
		}
        if (pResult is Dictionary<string, object>)
        {
            List<Friend> playingFriendList = new List<Friend>();
            List<Friend> nonPlayingFriendList = new List<Friend>();
            Dictionary<string, object> resultHashtable = (Dictionary<string, object>)pResult;
            if (resultHashtable.ContainsKey("data") && resultHashtable["data"] is List<object>)
            {
                int maxFriends = 100;
                List<object> friends = (List<object>)resultHashtable["data"];
                foreach (Dictionary<string, object> friend in friends)
                {
                    if (playingFriendList.Count >= maxFriends)
                    {
                        break;
                    }
                    Friend friendData = GetFriendFromHashtable(friend);
                    if (friendData != null && friendData.plays)
                    {
                        playingFriendList.Add(friendData);
                    }
                }

                maxFriends -= playingFriendList.Count;
                foreach (Dictionary<string, object> friend in friends)
                {
                    if (nonPlayingFriendList.Count >= maxFriends)
                    {
                        break;
                    }
                    Friend friendData = GetFriendFromHashtable(friend);
                    if (friendData != null && !friendData.plays)
                    {
                        nonPlayingFriendList.Add(friendData);
                    }
                }
            }
            playingFriendsArray = playingFriendList.ToArray();
            inviteFriendsArray = nonPlayingFriendList.ToArray();
        }
        if (FriendsReceived != null)
        {
            FriendsReceived(playingFriendsArray, inviteFriendsArray);
            FriendsReceived = null;
        }
    }
    #endregion

    #region MyInfo
    private static void RequestMe(Action<Friend> requestCallback)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
		{
			{ "fields", "name,id,picture,scores" },
		} ;
        Facebook.instance.graphRequest("me", HTTPVerb.GET, parameters, delegate(string error, object obj)
        {
            if (DidErrorOccur(error, obj))
            {
                HandleError(error, obj, delegate() {
                    RequestMe(requestCallback);
                });                
                return;
            }
            if (obj is Dictionary<string, object>)
            {
                me = GetFriendFromHashtable((Dictionary<string, object>)obj);
                me.isPlayer = true;
                me.plays = true;

                if (requestCallback != null)
                {
                    requestCallback(me);
                }
            }
        });
    }
    #endregion
    #region Helpers
    private static Friend GetFriendFromHashtable(Dictionary<string, object> friendData)
    {
        bool installed = false;
        if (friendData.ContainsKey("installed") && friendData["installed"] is bool)
        {
            installed = (bool)friendData["installed"];
        }
        if (friendData.ContainsKey("name") && friendData["name"] is string)
        {
            Friend friend = new Friend();
            friend.dataSource = ScoreDataSource.Facebook;
            friend.name = (string)friendData["name"];

            if (friendData.ContainsKey("picture") && friendData["picture"] is Dictionary<string, object>)
            {
                friend.imagePath = GetPictureUrlFromHashtable((Dictionary<string, object>) friendData["picture"]);
            }
            else if (friendData.ContainsKey("picture") && friendData["picture"] is string)
            {
                friend.imagePath = (string)friendData["picture"];
            }

            if (friendData.ContainsKey("id") && friendData["id"] is string)
            {
                friend.userId = (string)friendData["id"];
            }
            if (friendData.ContainsKey("scores") && friendData["scores"] is Dictionary<string, object>)
            {
                friend.score = GetScoreFromHashtable((Dictionary<string, object>)friendData["scores"]);
            }
            else
            {
                friend.score = 0;
            }
            friend.plays = installed;
            return friend;
        }
        return null;
    }
    
    private static string GetPictureUrlFromHashtable(Dictionary<string, object> pictureHash)
    {
        string url = string.Empty;
        if (pictureHash.ContainsKey("data") && pictureHash["data"] is Dictionary<string, object>)
        {
            Dictionary<string, object> dataHash = (Dictionary<string, object>)pictureHash["data"];
            if (dataHash.ContainsKey("url") && dataHash["url"] is string)
            {
                url = (string)dataHash["url"];
            }
            if (dataHash.ContainsKey("is_silhouette") && dataHash["is_silhouette"] is bool)
            {
                bool isSilhouette = (bool)dataHash["is_silhouette"];
                if (isSilhouette)
                {
                    url = string.Empty;
                }
            }
        }
        return url;
    }
    #endregion
    #region PostScore
    private static void RequestPostScore(int pScore, Action<bool> pRequestCallback)
    {
        if (!HasAppAccessToken())
        {
            Facebook.instance.getAppAccessToken(FACEBOOK_APP_ID, FACEBOOK_APP_SECRET, delegate(string token) {
                RequestPostScore(pScore, pRequestCallback);
            });
            return;
        }
        if (me == null)
        {
            RequestMe(delegate(Friend friend) {
                RequestPostScore(pScore, pRequestCallback);
            });
            return;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>()
		{
			{ "app_access_token", Facebook.instance.appAccessToken },
			{ "access_token", Facebook.instance.appAccessToken },
			{ "score", pScore.ToString() },
		} ;
        Facebook.instance.graphRequest((me.userId + "/scores"), HTTPVerb.POST, parameters, delegate(string error, object obj)
        {
            if (DidErrorOccur(error, obj))
            {
                HandleError(error, obj, delegate() {
                    RequestPostScore(pScore, pRequestCallback);
                });
                if (showRetryPostScorePopup)
                {
                    showRetryPostScorePopup = false;
                    PopupCatalog.Popup_Facebook_CantConnect_Retry(delegate(Popup pPopup) {
                        showRetryPostScorePopup = true;
                        PostScore(pScore, pRequestCallback);
                    });
                }
                return;
            }
            me.score = pScore;
            if (pRequestCallback != null)
            {
                pRequestCallback(true);
            }
        });
    }
    #endregion
    #region GetScore
    private static void RequestGetScore(string pUserId, Action<string, int> pRequestCallback)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>()
		{
			{ "access_token", Facebook.instance.accessToken },
		} ;
        Facebook.instance.graphRequest((pUserId + "/scores"), HTTPVerb.GET, parameters, delegate(string error, object obj)
        {
            int score = 0;
            if (DidErrorOccur(error, obj))
            {
                HandleError(error, obj, delegate() {
                    RequestGetScore(pUserId, pRequestCallback);
                });
                return;
            }
            if (obj is Dictionary<string, object>)
            {
                score = GetScoreFromHashtable((Dictionary<string, object>)obj);
            }
            if (pRequestCallback != null)
            {
                pRequestCallback(pUserId, score);
            }
        });
    }

    private static int GetScoreFromHashtable(Dictionary<string, object> pData)
    {
        int score = 0;
        if (pData.ContainsKey("data") && pData["data"] is List<object>)
        {
            List<object> resultArray = (List<object>)pData["data"];
            Dictionary<string, object> appHash = null;
            for (int i = 0; i < resultArray.Count; ++i)
            {
                Dictionary<string, object> result = resultArray[i] as Dictionary<string, object>;
                if (result.ContainsKey("application") && result["application"] is Dictionary<string, object>)
                {
                    Dictionary<string, object> application = (Dictionary<string, object>)result["application"];
                    if (application.ContainsKey("id") && application["id"] is string
                        && String.Compare(application["id"] as string, FACEBOOK_APP_ID, true) == 0)
                    {
                        appHash = result;
                        break;
                    }
                }
            }
            if (appHash != null && appHash.ContainsKey("score"))
            {
                string scoreString = appHash["score"].ToString();
                int.TryParse(scoreString, out score);
            }
        }
        return score;
    }
    #endregion
    
	/// <summary>
	/// Sets the state of the FacebookSession, and invokes FacebookStateChanged when the state changes.
	/// </summary>
	/// <param name="pNewState">The new state.</param>
	private static void SetState(FacebookState pNewState)
	{
        facebookState = pNewState;
        if (FacebookStateChanged != null)
        {
            FacebookStateChanged(facebookState);
        }
    }

    public static FacebookState GetState()
    {
        return facebookState;
    }
	
	/// <summary>
	/// Determines whether this instance has an AppAccessToken.
	/// </summary>
	private static bool HasAppAccessToken()
	{
		if (Facebook.instance.appAccessToken != null)
		{
			return true;
		}

		return false;
	}
	
	private static bool DidErrorOccur(string error, object data)
	{
		bool errorOccurred = false;
		if (!string.IsNullOrEmpty(error))
		{
			errorOccurred = true;
		}
		if (data is Dictionary<string, object>)
		{
			Dictionary<string, object> dataHash = (Dictionary<string, object>)data;
			if (dataHash.ContainsKey("error") && dataHash["error"] is Dictionary<string, object>)
			{
                errorOccurred = true;
			}
		}
		return errorOccurred;
	}
	
	private static void HandleError(string error, object data, System.Action retryCallback)
	{
        if (!string.IsNullOrEmpty(error))
        {
            Debug.Log("Error occured while performing Facebook action: " + error);
            string lowerError = error.ToLower();
            if (lowerError.Contains("sslexception"))
            {
                Debug.Log("SSLException caught; retrying.");
                if (retryCallback != null)
                {
                    retryCallback();
                }
            }
            else if (lowerError.Contains("filenotfoundexception"))
            {
                Logout();
            }
            return ;
		}
        int errorCode = -1;
        int errorSubcode = -1;
		if (data is Dictionary<string, object>)
		{
			Dictionary<string, object> dataHash = (Dictionary<string, object>)data;
			if (dataHash.ContainsKey("error") && dataHash["error"] is Dictionary<string, object>)
			{
				Dictionary<string, object> errorHash = (Dictionary<string, object>)dataHash["error"];
				if (errorHash.ContainsKey("code") && errorHash["code"] is int)
				{
					errorCode = (int)errorHash["code"];
				}
				if (errorHash.ContainsKey("error_subcode") && errorHash["error_subcode"] is int)
				{
					errorSubcode = (int)errorHash["error_subcode"];
				}
			}
		}
        Debug.Log("FACEBOOKCONTROL: Error occurred (" + errorCode + ", " + errorSubcode + ")");
		if (errorCode > 0 || errorSubcode > 0)
		{
            if (errorCode == 190 || errorCode == 102)
			{
                if (errorSubcode == -1)
                {
                    Reauthorize();
                }
                else if (errorSubcode == 458)
                {
                    Reauthorize();
                }
                else if (errorSubcode == 459 || errorSubcode == 464)
                {
                    Debug.Log("User action is required.");
                    PopupCatalog.Popup_Facebook_CantConnect_Retry((popup) =>
                    {
                        if (retryCallback != null)
                        {
                            retryCallback();
                        }
                    });
                }
                else if (errorSubcode == 460)
                {
                    PopupCatalog.Popup_Facebook_CantConnect_Retry((popup) =>
                    {
                        Reauthorize();
                    });
                }
                else if (errorSubcode == 463 || errorSubcode == 467)
                {
                    Reauthorize();
                }
			}
            else if (errorCode == 1 || errorCode == 2)
            {
                Managers.instance.Invoke(1.0f, retryCallback);
            }
            else if (errorCode == 4 || errorCode == 17)
            {
                Managers.instance.Invoke(1.0f, retryCallback);
            }
            else if (errorCode == 10
                     || (errorCode >= 200 && errorCode <= 299))
            {
                Reauthorize();
			}
		}
	}

	private static void InvalidateSessionData()
	{
		// Get rid of cache.
		me = null;
		playingFriendsArray = null;
		inviteFriendsArray = null;
	}

    private static string GetSuffix()
    {
        string suffix = string.Empty;
        if (BuildSettings.BuildTarget == HVBuildTarget.iPhone)
        {
            suffix = iPhoneSuffix;
        }
        else if (BuildSettings.BuildVariant == HVBuildVariant.Lite ||
            BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
        {
            suffix = liteSuffix;
        }
        else if (BuildSettings.BuildLanguage == HVBuildLanguage.Chinese)
        {
            suffix = chinaSuffix;
        }
        else
        {
            suffix = iPadSuffix;
        }
        return suffix;
    }

    private static void OnSessionOpened()
    {
        Debug.Log("FACEBOOK: Logged in.");
        InvalidateSessionData();
        RequestMe(null);
        if(Managers.Game.currentShift != null)
        {
            if (Managers.Game.currentShift.gameplayState == GameplayState.Stopped)
            {
                AnalyticsManager.Facebook_Login(AnalyticsManager.AnalyticsLevelScreen.Intro);
            }
            else
            {
                AnalyticsManager.Facebook_Login(AnalyticsManager.AnalyticsLevelScreen.Results);
            }
        }
        if (performingLoginProcess)
        {
            performingLoginProcess = false;
            FacebookAndroid.reauthorizeWithPublishPermissions(publishPermissions, FacebookSessionDefaultAudience.Everyone);
        }
    }

    /// <summary>
    /// Callback for when the login process failed.
    /// </summary>
    /// <param name="error">The error.</param>
    private static void OnFacebookLoginFailed(string error)
    {
        Debug.Log("FACEBOOK: Login Failed: " + error);
        FacebookAndroid.logout();
    }

    /// <summary>
    /// Callback for when the reauthorization succeeded.
    /// </summary>
    private static void OnFacebookReauthorizationSucceeded()
    {
        SetState(FacebookState.LoggedIn);
    }

    /// <summary>
    /// Raised when reauthorization on Facebook has failed.
    /// </summary>
    /// <param name="failure">The failure reason.</param>
    private static void OnFacebookReauthorizationFailed(string failure)
    {
        Debug.Log("FACEBOOK: Reauthorization failed: " + failure);
        Logout();
    }

    /// <summary>
    /// Raised when Facebook has finished presenting the dialog and we got a URL back from it.
    /// </summary>
    /// <param name="url">The URL returned from the dialog.</param>
    private static void OnFacebookDialogCompletedWithUrl(string url)
    {
        if (FacebookShared != null)
        {
            FacebookShared(true);
            FacebookShared = null;
        }
    }

    /// <summary>
    /// Raised when the dialog failed.
    /// </summary>
    /// <param name="error">The error.</param>
    private static void OnFacebookDialogFailed(string error)
    {
        if (FacebookShared != null)
        {
            FacebookShared(false);
            FacebookShared = null;
        }
    }

    public static void OnAppResume()
    {
    }
}
