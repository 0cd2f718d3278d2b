/*
 * A Unity component that shows a friends leaderboard from either Facebook or Game Center in a
 * fixed pool of scroll-list rows, or a login panel padded with fake friends when no board can be
 * shown. Awake builds the rows and the login panel, and Start, one frame later, either populates
 * from the board type stored in the profile or shows the login panel. Login-state events and
 * button taps store a new board type and call Populate, which clears the rows and starts an
 * asynchronous friends request. Its callbacks fill rows only if the stored type still matches. The
 * entries array, the processing flag and the profile's stored type are shared by all these paths.
 * After a Facebook fill, a reset check compares the live score with the recorded rank info and may
 * pay a currency reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FrenzyLeaderboard : MonoBehaviour
{
    public GameObject leaderboardSection;
    /// <summary>
    /// Overlay and spinning icon are shown by ShowProcessing while a platform request is pending
    /// and hidden by HideProcessing once rows are filled or the login view is shown.
    /// </summary>
    public GameObject processingOverlay;
    public GameObject processingIcon;
    
    // Toggle Section.
    public GameObject toggleSection;
    /// <summary>
    /// Activated in RefreshToggleState when a platform is logged in but the toggle section is
    /// hidden, so one of the two is visible in those cases.
    /// </summary>
    public GameObject frameBlender;
    public UIButton3D facebookToggleButton;
    public UIButton3D gamecenterToggleButton;
    /// <summary>
    /// The glow sprites mark which board is active: the active board's glow is unhidden and the
    /// other's is hidden.
    /// </summary>
    public SpriteRoot facebookToggleIcon;
    public SpriteRoot facebookToggleGlow;
    public SpriteRoot gamecenterToggleIcon;
    public SpriteRoot gamecenterToggleGlow;
    
    public UIScrollList leaderboardScrollList;
    /// <summary>
    /// Each created row must carry a FrenzyLeaderboardEntry component, which InitLeaderboard
    /// fetches for the entries array.
    /// </summary>
    public GameObject leaderboardEntryPrefab;
    /// <summary>
    /// InitLogin instantiates exactly one of these three prefabs, depending on which platforms are
    /// available.
    /// </summary>
    public GameObject facebookLoginPrefab;
    public GameObject gameCenterLoginPrefab;
    public GameObject facebookGameCenterLoginPrefab;
    /// <summary>
    /// Read once in InitLeaderboard to size the row pool, and again as the cap on rows filled per
    /// refresh and on the index SortEntry returns.
    /// </summary>
    public int leaderboardEntryLimit = 60;
    
    /// <summary>
    /// Stored in the profile as an int through ActiveLeaderboardType_Set and cast back on read, so
    /// changing these numeric values changes how saved choices are interpreted.
    /// </summary>
    private enum LeaderboardType {
        Undecided   = 0,
        Facebook    = 1,
        GameCenter  = 2
    }
    
    /// <summary>
    /// Shown in the logged-out view. Element 0 receives the current shift's high score there, and
    /// elements from index 1 on pad a short Game Center list.
    /// </summary>
    public Friend[] fakeFriends;
    
    /// <summary>
    /// Row i displays position i + 1. A row counts as free when GetFriend returns null, and
    /// AddEntry fills the first free one, so insertion order decides the displayed rank.
    /// </summary>
    private FrenzyLeaderboardEntry[]    entries;
    /// <summary>
    /// Instantiated by InitLogin and parented to this object. ShowLogin activates it and Populate
    /// deactivates it.
    /// </summary>
    private GameObject                  loginGO;
    
    // The new login prefab contains two buttons.
    private UIButton3D  fbLoginButton;
    /// <summary>
    /// Either login button stays null when its platform's prefab was not chosen, so every use
    /// checks for null.
    /// </summary>
    private UIButton3D  gcLoginButton;
    
    /// <summary>
    /// Set and cleared together with the overlay; Update spins the icon only while it is true.
    /// </summary>
    private bool        processing;

    // Leaderboard Reset.
    private const string LEADERBOARD_RESET_FIRST_KEY = "Facebook_Leaderboard_#1";
    /// <summary>
    /// Keys passed to CurrencyManager.GetAmount: the first three give the per-player reward for
    /// ranks 1 to 3, PLACED covers any lower rank, MAX_REWARD caps the total, and NO_SCORE is the
    /// consolation amount.
    /// </summary>
    private const string LEADERBOARD_RESET_SECOND_KEY = "Facebook_Leaderboard_#2";
    private const string LEADERBOARD_RESET_THIRD_KEY = "Facebook_Leaderboard_#3";
    private const string LEADERBOARD_RESET_PLACED_KEY = "Facebook_Leaderboard_Placed";
    private const string LEADERBOARD_RESET_MAX_REWARD_KEY = "Facebook_Leaderboard_Max_Reward";
    private const string LEADERBOARD_RESET_NO_SCORE_KEY = "Facebook_Leaderboard_No_Score";
    
    //
    // MonoBehaviour methods.
    //
    
    void Awake()
    {
        // Registers this instance with the frenzy mode singleton as soon as the component wakes.
        FrenzyMode.inst.leaderboard = this;
        
        // The rows must exist before InitLogin or anything else reads entries. The processing
        // overlay starts hidden.
        InitLeaderboard();
        InitLogin();
        HideProcessing();
    }
    
    IEnumerator Start()
    {
        // Skips one frame before repositioning the rows created in Awake and placing the toggle
        // icons from the camera's view.
        yield return null;
        leaderboardScrollList.RepositionItems();
        
        PositionUIForScreenWidth();
        
        // A board is populated only when some platform is logged in and the profile already holds
        // a Facebook or Game Center choice. Any other case falls back to the login panel with fake
        // friends.
        if ( (FacebookControl.GetState() == FacebookControl.FacebookState.LoggedIn || GameCenterControl.IsLoggedIn()) &&
             GetActiveLeaderboard() != LeaderboardType.Undecided )
        {
            Populate();
        }
        else
            ShowLogin();

        // Runs after either branch so the toggle section matches the current login state.
        RefreshToggleState();
    }
    
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the platform state events paired
        // with the component's enabled lifetime.
        EnableCallbacks();
    }
    
    void OnDisable()
    {
        // Besides unsubscribing, this also calls ClearCallbacks on both platform controls.
        DisableCallbacks();
    }
    
    void Update()
    {
        // Only drives the spinner rotation.
        UpdateProcessing();
    }
    
    //
    // Initialization methods.
    //
    
    private void InitLeaderboard()
    {
        // Creates leaderboardEntryLimit rows up front. With the default of 60, rows 0 to 59 are
        // labelled 1 to 60, and later refreshes only reassign friends to these rows.
        UIListItemContainer[] list = new UIListItemContainer[leaderboardEntryLimit];
        entries = new FrenzyLeaderboardEntry[leaderboardEntryLimit];
        
        for ( int i = 0; i < list.Length; i++ )
        {
            list[i] = leaderboardScrollList.CreateItem( leaderboardEntryPrefab ) as UIListItemContainer;
            entries[i] = list[i].GetComponent<FrenzyLeaderboardEntry>();
            
            entries[i].SetIndex( i + 1 );
        }
    }
    
    private void InitLogin()
    {
        // Facebook is offered unless the build language is Chinese. Game Center is offered when
        // the device reports it available, and always in the editor.
        bool fbAvailable = true;
        bool gcAvailable = false;
        
        if ( GameCenterControl.IsAvailable() || Application.isEditor )
            gcAvailable = true;
        if ( BuildSettings.BuildLanguage == HVBuildLanguage.Chinese )
            fbAvailable = false;
        
        // Both platforms use the combined prefab; exactly one platform uses that platform's own
        // prefab.
        if ( gcAvailable && fbAvailable )
        {
            loginGO = Instantiate( facebookGameCenterLoginPrefab ) as GameObject;
            UIButton3D[] buttons = loginGO.GetComponentsInChildren<UIButton3D>();
            
            for ( int i = 0; i < buttons.Length; i++ )
            {
                // The combined prefab's buttons are told apart by name: names containing "FB"
                // become the Facebook button and names containing "GC" the Game Center button.
                // Other buttons get no delegate.
                if ( buttons[i].name.Contains( "FB" ) )
                    fbLoginButton = buttons[i];
                else if ( buttons[i].name.Contains( "GC" ) )
                    gcLoginButton = buttons[i];
            }
        }
        else if ( fbAvailable && !gcAvailable )
        {
            loginGO = Instantiate( facebookLoginPrefab ) as GameObject;
            fbLoginButton = loginGO.GetComponentInChildren<UIButton3D>();
        }
        else if ( gcAvailable && !fbAvailable )
        {
            loginGO = Instantiate( gameCenterLoginPrefab ) as GameObject;
            gcLoginButton = loginGO.GetComponentInChildren<UIButton3D>();
        }
        
        // Parented to this object at its local origin, so the panel sits where the leaderboard is
        // placed.
        loginGO.transform.parent = transform;
        loginGO.transform.localPosition = Vector3.zero;
        
        // Taps are routed through these delegates only for buttons that were found.
        if ( fbLoginButton != null )
            fbLoginButton.SetInputDelegate( FacebookLoginButtonDelegate );
        if ( gcLoginButton != null )
            gcLoginButton.SetInputDelegate( GameCenterLoginButtonDelegate );
    }
    
    private void PositionUIForScreenWidth()
    {
        // Viewport corners (0,0) and (1,1) are turned into world points, and half of each edge's x
        // becomes an icon's local x. For example, a view spanning world x -4 to 4 puts the
        // Facebook icon at -2 and the Game Center icon at 2.
        Vector3 pt = Camera.main.ViewportToWorldPoint( Vector3.zero );
        Vector3 pt2 = Camera.main.ViewportToWorldPoint( Vector3.one );
        
        Vector3 pos = facebookToggleIcon.transform.localPosition;
        pos.x = pt.x / 2.0f;
        facebookToggleIcon.transform.localPosition = pos;
        
        pos = gamecenterToggleIcon.transform.localPosition;
        pos.x = pt2.x / 2.0f;
        gamecenterToggleIcon.transform.localPosition = pos;
    }

    #region Type Logic

    private void SetActiveLeaderboardType(LeaderboardType pActiveLeaderboardType)
    {
        // Persists the choice in the profile, so Start can restore it next time, then refreshes
        // the toggle highlight.
        Managers.Profile.ActiveLeaderboardType_Set((int)pActiveLeaderboardType);
        RefreshToggleState();
    }   // SetActiveLeaderboardType.
    
    private LeaderboardType GetActiveLeaderboard()
    {
        return (LeaderboardType)(Managers.Profile.ActiveLeaderboardType_Get());
    }   // GetActiveLeaderboard.
    
    private void RefreshToggleState()
    {
        // Toggles are considered only while at least one platform is logged in; Facebook is
        // checked with IsLoggedIn here.
        if (FacebookControl.IsLoggedIn() || GameCenterControl.IsLoggedIn())
        {
            // With Game Center unavailable or a Chinese build there is nothing to switch between,
            // so the frame blender replaces the toggles.
            if ( !GameCenterControl.IsAvailable() || BuildSettings.BuildLanguage == HVBuildLanguage.Chinese )
            {
                toggleSection.SetActive(false);
                frameBlender.SetActive(true);
            }
            else
            {
                toggleSection.SetActive(true);
                frameBlender.SetActive(false);
                
                // Delegates are reassigned on every refresh while toggles are shown.
                facebookToggleButton.SetInputDelegate( FacebookToggleButtonDelegate );
                gamecenterToggleButton.SetInputDelegate( GameCenterToggleButtonDelegate );
                
                // Facebook and GameCenter light their own glow. Undecided hides the toggles again
                // and shows the frame blender instead.
                switch (GetActiveLeaderboard())
                {
                    case LeaderboardType.Facebook:
                        facebookToggleGlow.Hide(false);
                        gamecenterToggleGlow.Hide(true);
                    break;
                    case LeaderboardType.GameCenter:
                        facebookToggleGlow.Hide(true);
                        gamecenterToggleGlow.Hide(false);
                    break;
                    case LeaderboardType.Undecided:
                        toggleSection.SetActive(false);
                        frameBlender.SetActive(true);
                    break;
                }
            }
        }
        else
        {
            // Logged out: only the toggles are hidden, and the frame blender keeps whatever state
            // it had.
            toggleSection.SetActive(false);
        }
    }
    #endregion
    
    //
    // Leaderboard methods.
    //
    
    private void Clear()
    {
        // Frees every row so the next AddEntry calls start again from row 0.
        for ( int i = 0; i < entries.Length; i++ )
        {
            entries[i].RemoveFriend();
        }
    }
    
    private void ShowLogin()
    {
        Clear();
        
        // The login panel and fake friends replace any board, and the toggles are hidden until a
        // platform logs in.
        loginGO.SetActive( true );
        toggleSection.SetActive(false);
        
        // When a current shift exists with data, the first fake friend shows that shift's high
        // score.
        if ( fakeFriends.Length >= 1 &&  Managers.Game.currentShift != null)
        {
            ShiftData data = Managers.Game.currentShift.shiftData;
            
            if ( data != null )
                fakeFriends[0].score = data.highScore;
        }
        
        for ( int i = 0; i < fakeFriends.Length; i++ )
        {
            // Fake friends are added in array order without sorting, each flagged as fake.
            fakeFriends[i].isFake = true;
            AddEntry( fakeFriends[i] );
        }
        
        // Returns the list to the top, since no player row exists in this view.
        leaderboardScrollList.ScrollListTo( 0.0f );
        
        HideProcessing();
    }
    
    private void Populate()
    {  
        Clear();
        
        // The login panel is hidden and the spinner runs until the platform callback calls
        // HideProcessing.
        loginGO.SetActive( false );
        ShowProcessing();
        
        if ( GetActiveLeaderboard() == LeaderboardType.Facebook )
        {
            // The Facebook request passes needInitFacebookFriends, so only the first fill asks for
            // a fresh setup.
            FacebookControl.GetFriends( needInitFacebookFriends, OnReceivedFacebookFriends );
        }
        else if ( GetActiveLeaderboard() == LeaderboardType.GameCenter )
        {
            // For Game Center the friend list from GetFriends is not used directly. It only
            // triggers the score request for the leaderboard ID mapped from the current shift
            // pack, and that callback builds the rows.
            GameCenterControl.GetFriends( (pFriends) => 
                {
                    GameCenterControl.GetScores( OnReceivedGameCenterFriendsAndScores, SocialGamingManager.Leaderboards_LeaderboardIDFromPack(Managers.Game.currentShiftPack) );
                }
            );
        }
    }
    
    /// <summary>
    /// True until the first Facebook fill completes, then passed as false to later GetFriends and
    /// GetMe calls.
    /// </summary>
    private bool needInitFacebookFriends = true;

    private void OnReceivedFacebookFriends( Friend[] pPlayingFriends, Friend[] pInviteFriends )
    {
        // Drops results that arrive after the user switched boards.
        if (GetActiveLeaderboard() != LeaderboardType.Facebook)
            return;

        Clear();
        // Room for every playing friend, every invitable friend and the player, capped at the row
        // limit. For example, 10 playing, 5 invitable and a limit of 60 gives 16 slots.
        int availableSlots = Mathf.Min( leaderboardEntryLimit, ( pPlayingFriends.Length + pInviteFriends.Length ) + 1 );

        FacebookControl.GetMe(needInitFacebookFriends, delegate(Friend me)
        {
            int playerFriendIndex = -1;
            
            List<Friend> fullFriends = new List<Friend>( pPlayingFriends );
            // Orders playing friends from highest to lowest score.
            fullFriends.Sort( delegate(Friend x, Friend y) 
            {
                if ( x.score > y.score )
                    return -1;
                else
                    return 1;
            } );
    
            // The player goes before the first friend whose score is at or below theirs, so ties
            // rank the player higher. For example, scores 50, 30, 30 with the player at 30 put the
            // player at index 1. If everyone scores more, the player is appended.
            for ( int i = 0; i < fullFriends.Count; i++ )
            {
                if ( fullFriends[i].score <= me.score )
                {
                    fullFriends.Insert( i, me );
                    playerFriendIndex = i;
                    break;
                }
            }
            
            if ( playerFriendIndex == -1 )
            {
                fullFriends.Add( me );
            }
            
            pPlayingFriends = fullFriends.ToArray();
            
            // Rows are filled in ranked order until slots run out. The player's index is taken
            // again from the isPlayer flag of the row actually added.
            for ( int i = 0; i < pPlayingFriends.Length; i++ )
            {
                if ( availableSlots == 0 )
                    break;
    
                if ( pPlayingFriends[i].isPlayer )
                {
                    playerFriendIndex = i;
                }
                
                AddEntry( pPlayingFriends[i] );
                availableSlots--;
            }
    
            List<Friend> fInviteFriends = new List<Friend>( pInviteFriends );
            // The loop runs once per invitable friend, but each pass picks a random remaining one
            // and removes it. Invitees therefore fill the leftover slots in random order without
            // repeats.
            for ( int i = fInviteFriends.Count - 1; i >= 0; i-- )
            {
                if ( availableSlots == 0 )
                    break;
                
                Friend inviteToAdd = fInviteFriends[ UnityEngine.Random.Range( 0, fInviteFriends.Count ) ];
                fInviteFriends.Remove( inviteToAdd );
                
                AddEntry( inviteToAdd );
                availableSlots--;
            }
    
            // Cleared only after a successful fill, so later requests skip the fresh setup.
            needInitFacebookFriends = false;
            HideProcessing();
            
            // Centres the scroll list on the player's row when its index is known.
            if ( playerFriendIndex >= 0 )
            {
                leaderboardScrollList.ScrollToItem( playerFriendIndex, 0.5f );
                leaderboardScrollList.RepositionItems();
            }
            
            // Check for the Facebook leaderboard reset.
            CheckFacebookLeaderboardReset();
        });
    }
    
    private void OnReceivedGameCenterFriendsAndScores( Friend[] pFriends )
    {
        if (GetActiveLeaderboard() != LeaderboardType.GameCenter)
            return;

        Clear();
        
        // Fewer than 6 Game Center entries get every fake friend from index 1 onward added. Index
        // 0 is skipped, and the fakes are sorted in with the real scores.
        List<Friend> fullFriends = new List<Friend>( pFriends );
        if ( fullFriends.Count < 6 )
        {
            for ( int j = 1; j < fakeFriends.Length; j++ )
            {
                fullFriends.Add(fakeFriends[j]);
            }
        }
        
        // Sorts the merged list from highest to lowest score before the player is placed.
        fullFriends.Sort(
            delegate(Friend x, Friend y)
            {
                if ( x.score > y.score )
                    return -1;
                else
                    return 1;
            }
        );
        
        // Find player.
        Friend        player = GameCenterControl.GetPlayer();
        // Defaults to the end of the list so a player below everyone is appended. The >= test puts
        // the player above friends with an equal score.
        int           playerIndex = fullFriends.Count;
        
        for ( int i = 0; i < fullFriends.Count; i++ )
        {
            if ( player.score >= fullFriends[i].score )
            {
                playerIndex = i;
                break;
            }
        }
        
        fullFriends.Insert( playerIndex, player );
        
        // Add data to the view.
        int availableSlots = Mathf.Min( leaderboardEntryLimit, fullFriends.Count );
        for ( int i = 0; i < fullFriends.Count; i++ )
        {
            if ( availableSlots == 0 )
                break;
            
            FrenzyLeaderboardEntry entryAdded = AddEntry( fullFriends[i] );
            
            if ( entryAdded != null )
            {
                // A brag button appears on rows below the player for real friends with a lower
                // score, when the player has a positive score and the iOS SDK major version is 6
                // or more. For example, a player with 500 at index 2 and a real friend with 300 at
                // index 4 gives that friend's row the button.
                if ( i > playerIndex && !fullFriends[i].isFake && player.score > 0 && player.score > fullFriends[i].score )
                {
                    if ( DeviceHelper.GetIOSSdkVersion().major >= 6 )
                    {
                        entryAdded.ShowBragButton( true );
                    }
                }
            }
            
            availableSlots--;
        }
        
        HideProcessing();

        // Centres the list on the row where the player was inserted.
        if ( playerIndex >= 0 )
        {
            leaderboardScrollList.ScrollToItem( playerIndex, 0.5f );
        }
    }
    
    private FrenzyLeaderboardEntry AddEntry( Friend friend )
    {
        // Fills the first row whose friend is null and returns it. When every row is taken it
        // returns null and the friend is not shown.
        for ( int i = 0; i < entries.Length; i++ )
        {
            if ( entries[i].GetFriend() == null )
            {
                entries[i].SetFriend( friend );
                return entries[i];
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Moves an already displayed friend to the row matching their current score, shifting the rows
    /// in between, and returns the new row index.
    /// </summary>
    private int SortEntry( Friend friendToSort )
    {
        if (friendToSort != null)
        {
            // If the friend is not found, row 0 is used as the previous position.
            int     friendPrevIndex = 0;
            for ( int j = 0; j < entries.Length; j++ )
            {
                if ( entries[j].GetFriend() == friendToSort )
                {
                    friendPrevIndex = j;
                    break;
                }
            }
            
            int        friendIndex = 0;
            // Counts rows from the top whose friend scores strictly higher, stopping at the first
            // row that does not, or after a row whose friend does not play. For example, with rows
            // 90, 70 and 50 and the friend's score now 80, the count stops at row 1.
            for ( int i = 0; i < entries.Length; i++ )
            {
                if ( friendToSort.score < entries[i].GetFriend().score )
                {
                    friendIndex = i + 1;
                }
                else
                {
                    break;
                }

                if ( !entries[i].GetFriend().plays )
                    break;
            }
            friendIndex = Mathf.Clamp( friendIndex, 0, leaderboardEntryLimit );

            if ( friendIndex != friendPrevIndex )
            {
                // Moving down a rank: the friends between the old and new rows each shift up one
                // row, then the moved friend takes the new row.
                entries[friendPrevIndex].RemoveFriend();
                
                Friend curFriend = null;
                Friend nextFriend = null;
                if ( friendIndex > friendPrevIndex )
                {
                    for ( int k = friendPrevIndex + 1; k <= friendIndex; k++ )
                    {
                        nextFriend = entries[k].GetFriend();
                        
                        entries[k].RemoveFriend();
                        entries[k - 1].SetFriend( nextFriend );
                    }
                    entries[friendIndex].SetFriend( friendToSort );
                }
                else
                {
                    // Moving up a rank: the moved friend takes the new row, and each displaced
                    // friend is pushed down one row until the freed old row is refilled.
                    curFriend = friendToSort;
                    
                    for ( int k = friendIndex; k <= friendPrevIndex; k++ )
                    {
                        nextFriend = entries[k].GetFriend();
                        entries[k].RemoveFriend();
                        entries[k].SetFriend( curFriend );

                        // A Game Center friend who is pushed down and is not the player gets a
                        // brag button, since the moved friend has just passed them.
                        if (curFriend.dataSource == ScoreDataSource.GameCenter && !curFriend.isPlayer) {
                            // GameCenter score has been bypassed.
                            entries[k].ShowBragButton(true);
                        }

                        curFriend = nextFriend;
                    }
                }
            }
            else
            {
                // Same position: the friend is assigned again so the row shows the updated data.
                entries[friendPrevIndex].SetFriend( friendToSort );
            }
            
            return friendIndex;
        }
        
        // A null friend leaves the rows untouched and reports row 0.
        return 0;
    }
    
    #region Helper Methods
    
    private void ShowProcessing()
    {
        processingIcon.SetActive( true );
        processingOverlay.SetActive( true );
        // The flag lets Update rotate the icon each frame while the overlay is up.
        processing = true;
    }

    private void HideProcessing()
    {
        processingIcon.SetActive( false );
        processingOverlay.SetActive( false );
        processing = false;
    }
    
    private void UpdateProcessing()
    {
        // Processing animation
        if ( processing )
        {
            // Turns the icon at 100 degrees per second about negative z, scaled by frame time so
            // the speed does not depend on frame rate.
            processingIcon.transform.Rotate( 0.0f, 0.0f, -100.0f * Time.deltaTime );
        }
    }
    
    private void EnableCallbacks()
    {
        FacebookControl.FacebookStateChanged += OnFacebookStateChanged;
        GameCenterControl.GameCenterStateChanged += OnGameCenterStateChanged;
    }
    
    private void DisableCallbacks()
    {
        FacebookControl.FacebookStateChanged -= OnFacebookStateChanged;
        GameCenterControl.GameCenterStateChanged -= OnGameCenterStateChanged;
        // Clears any callbacks still held by both platform controls when this component is
        // disabled.
        FacebookControl.ClearCallbacks();
        GameCenterControl.ClearCallbacks();
    }
    
    //
    // Event methods.
    //
    
    private void FacebookLoginButtonDelegate ( ref POINTER_INFO ptr )
    {
        // Only taps are handled; other pointer events are ignored.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            // When logged out, the tap only starts a login, and the board is filled later by
            // OnFacebookStateChanged. When already logged in, the tap switches to Facebook
            // directly. Other states do nothing.
            if ( FacebookControl.GetState() == FacebookControl.FacebookState.LoggedOut )
            {
                FacebookControl.Login();
            }
            else if ( FacebookControl.GetState() == FacebookControl.FacebookState.LoggedIn )
            {
                SetActiveLeaderboardType( LeaderboardType.Facebook );
                Populate();
            }
        }
    }
    
    private void GameCenterLoginButtonDelegate ( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            // Same pattern as the Facebook button: log in first, otherwise select Game Center and
            // fill the board.
            if (GameCenterControl.IsLoggedIn() == false)
            {
                GameCenterControl.Login();
            }
            else
            {
                SetActiveLeaderboardType( LeaderboardType.GameCenter );
                Populate();
            }
        }
    }
    
    private void FacebookToggleButtonDelegate ( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            // Acts only when the other board is active, so tapping the highlighted toggle does
            // nothing and plays no sound.
            if ( GetActiveLeaderboard() == LeaderboardType.GameCenter )
            {
                Managers.Gui.PlayForwardButtonPress();
                
                // Switches immediately if Facebook is logged in. Otherwise it requests a login and
                // leaves the switch to the state-change handler.
                if ( FacebookControl.IsLoggedIn() == true )
                {
                    SetActiveLeaderboardType( LeaderboardType.Facebook );
                    Populate();
                }
                else 
                {
                    FacebookControl.Login();
                }
            }
        }
    }
    
    private void GameCenterToggleButtonDelegate ( ref POINTER_INFO ptr )
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            // Mirror of the Facebook toggle for the Game Center board.
            if ( GetActiveLeaderboard() == LeaderboardType.Facebook )
            {
                Managers.Gui.PlayForwardButtonPress();
                
                if (GameCenterControl.IsLoggedIn() == true)
                {
                    SetActiveLeaderboardType( LeaderboardType.GameCenter );
                    Populate();
                }
                else 
                {
                    GameCenterControl.Login();
                }
            }
        }
    }
    
    private void OnFacebookStateChanged( FacebookControl.FacebookState newState )
    {
        // A Facebook login always selects the Facebook board, even if Game Center was active. A
        // logout falls back to Game Center when it is logged in, and to the login panel otherwise.
        if ( newState == FacebookControl.FacebookState.LoggedIn )
        {
            SetActiveLeaderboardType( LeaderboardType.Facebook );
            
            Populate();
        }
        else if ( newState == FacebookControl.FacebookState.LoggedOut )
        {
            if (GameCenterControl.IsLoggedIn())
            {
                SetActiveLeaderboardType( LeaderboardType.GameCenter );
                Populate();
            }
            else
            {
                ShowLogin();
            }
        }
    }
    
    private void OnGameCenterStateChanged( GameCenterControl.GameCenterState newState )
    {
        // Mirror of the Facebook handler: a login selects Game Center, and a logout falls back to
        // Facebook or the login panel.
        if (newState == GameCenterControl.GameCenterState.LoggedIn)
        {
            SetActiveLeaderboardType( LeaderboardType.GameCenter );
            
            Populate();
        }
        else if (newState == GameCenterControl.GameCenterState.LoggedOut)
        {
            if (FacebookControl.IsLoggedIn())
            {
                SetActiveLeaderboardType( LeaderboardType.Facebook );
                Populate();
            }
            else
            {
                ShowLogin();
            }
        }
    }
    
    //
    // Leaderboard Reset
    //
    
    // This check is done after Facebook validates the user's score, which it does
    // automatically when the user fetches his scores.
    private void CheckFacebookLeaderboardReset()
    {
        // Nothing is checked or rewarded without a Facebook session.
        if (!FacebookControl.IsLoggedIn())
            return;
        
        int   lastRecordedScore = Managers.Profile.FbLeaderboard_Score_Get();
        bool  firstLogin = Managers.Profile.FbLeaderboard_Initial_Get();
        // A recorded score above 1 on a later visit means a real score with rank info was stored,
        // since 1 is the placeholder posted after a reset.
        bool  isRanked = (lastRecordedScore > 1) && !firstLogin;
        
        // Get the user's score.
        FacebookControl.GetMe(false, delegate(Friend me)
        {
            int score = me.score;
            
            // On first login the flag is cleared. A positive score just records rank info;
            // otherwise a placeholder score of 1 is posted without a callback.
            if(firstLogin)
            {
                Managers.Profile.FbLeaderboard_Initial_Set(false);
                
                if ( score > 0 )
                {
                    // If we've just logged in and our score is greater than zero, we don't need to
                    // reset, so just record the rank info.
                    RecordFacebookRankInfo();
                }
                else
                {
                    // Post a score of one.
                    FacebookControl.PostScore(1, null);
                }
            }
            else if ( score == 0 )
            {
                FacebookControl.PostScore(1, delegate(bool success)
                {
                    // If posting the score was a success, check if we've been ranked in with a score.
                    if (success)
                    {
                        if (isRanked)
                        {
                            int rank = Managers.Profile.FbLeaderboard_Rank_Get();
                            int activePlayers = Managers.Profile.FbLeaderboard_ActivePlayers_Get();
                            
                            // Give reward based on rank.
                            int bonusAmount = 0;
                            // Ranks 1 to 3 have their own amounts and any other positive rank uses
                            // the placed amount. A rank of 0 leaves the amount at 0.
                            if ( rank > 0)
                            {
                                switch ( rank )
                                {
                                    case 1:
                                        bonusAmount = CurrencyManager.GetAmount( LEADERBOARD_RESET_FIRST_KEY );
                                        break;
                                        
                                    case 2:
                                        bonusAmount = CurrencyManager.GetAmount( LEADERBOARD_RESET_SECOND_KEY );
                                        break;
                                        
                                    case 3:
                                        bonusAmount = CurrencyManager.GetAmount( LEADERBOARD_RESET_THIRD_KEY );
                                        break;
                                        
                                    default:
                                        bonusAmount = CurrencyManager.GetAmount( LEADERBOARD_RESET_PLACED_KEY );
                                        break;
                                }
                            }
                            
                            // The per-rank amount is multiplied by the recorded active player
                            // count and then capped. For example, a per-rank amount of 50 with 4
                            // active players gives 200, unless the maximum is lower.
                            bonusAmount = bonusAmount * activePlayers;
                            
                            // Clamp it to the max reward.
                            bonusAmount = Mathf.Min( bonusAmount, CurrencyManager.GetAmount( LEADERBOARD_RESET_MAX_REWARD_KEY ) );
                            
                            // Reward bonus soft currency.
                            int amount = CurrencyManager.Earn( bonusAmount, true );

                            // Show the popup!
                            PopupCatalog.Popup_LeaderboardReset_Success( lastRecordedScore, rank, activePlayers, amount );
                        }
                        else
                        {
                            // Give them consolation reward.
                            int bonusAmount = CurrencyManager.GetAmount( LEADERBOARD_RESET_NO_SCORE_KEY );
                            // Players without a recorded rank get the fixed consolation amount
                            // instead.
                            int amount = CurrencyManager.Earn( bonusAmount, true );

                            PopupCatalog.Popup_LeaderboardReset_Failure( amount );
                        }
                        
                        // Reset score to 1 and rank info.
                        Managers.Profile.FbLeaderboard_Score_Set( 1 );
                        Managers.Profile.FbLeaderboard_Rank_Set( 0 );
                        Managers.Profile.FbLeaderboard_ActivePlayers_Set( 0 );
                    }
                } );
            }
        } );
    }
    
    /// <summary>
    /// Re-sorts the player's displayed row first, then, if Facebook is logged in, stores the
    /// player's score, rank and active player count from a fresh friends request.
    /// </summary>
    public void RecordFacebookRankInfo()
    {
        RefreshPlayerScore();
        
        // Get the player's score and rank and record.
        if (!FacebookControl.IsLoggedIn())
            return;
        
        FacebookControl.GetFriends(false, delegate(Friend[] playingFriends, Friend[] invitedFriends)
        {
            FacebookControl.GetMe(false, delegate(Friend me)
            {
                int playerFriendIndex = -1;

                List<Friend> fullFriends = new List<Friend>(playingFriends);
                // The ranking uses the same sort and tie rule as the Facebook board, with the
                // player above friends of equal score.
                fullFriends.Sort(delegate(Friend x, Friend y)
                {
                    if (x.score > y.score)
                        return -1;
                    else
                        return 1;
                });

                for (int i = 0; i < fullFriends.Count; i++ )
                {
                    if ( fullFriends[i].score <= me.score )
                    {
                        fullFriends.Insert(i, me);
                        playerFriendIndex = i;
                        break;
                    }
                }
                
                if ( playerFriendIndex == -1 )
                {
                    fullFriends.Add(me);
                }

                int score = me.score;
                int rank = 0;
                int activePlayers = 0;
                // Rank is the player's 1-based position, and active players are everyone scoring
                // above the placeholder of 1, the player included. For example, scores 90, 40 for
                // the player, 1 and 0 give rank 2 with 2 active players.
                for (int i = 0; i < fullFriends.Count; i++ )
                {
                    if ( fullFriends[i].isPlayer )
                    {
                        rank = i + 1;
                        
                        Debug.Log(">>> Player is at rank " + rank);
                    }
                    
                    if ( fullFriends[i].score > 1 )
                    {
                        Debug.Log(">>> " + fullFriends[i].name + " is an active player.");
                        activePlayers++;
                    }
                }
                
                Debug.Log("Player scored " + me.score + ". Rank is " + rank + " of " + activePlayers + " players.");
                
                // These stored values are what CheckFacebookLeaderboardReset later uses to compute
                // the reward.
                Managers.Profile.FbLeaderboard_Score_Set( score );
                Managers.Profile.FbLeaderboard_Rank_Set( rank );
                Managers.Profile.FbLeaderboard_ActivePlayers_Set( activePlayers );
            } );
        } );
    }
    
    /*
     * Find the record for the player in the leaderboard and update the data.
     */ 
    public void RefreshPlayerScore()
    {
        // With no board chosen, the login panel is shown instead.
        if (GetActiveLeaderboard() != LeaderboardType.Undecided)
        {
            Debug.Log("Updating player's score from Facebook/GameCenter data...");
            Friend player = null;
            // The player's row is found by the isPlayer flag; if no row holds the player, nothing
            // is re-sorted.
            for ( int j = 0; j < entries.Length; j++ )
            {
                Friend     friend = entries[j].GetFriend();
                
                if (friend != null && friend.isPlayer)
                {
                    player = friend;
                    break;
                }
            }
            
            if ( player != null )
            {
                // Re-sorts using the score already held by the player's Friend object and centres
                // the list on the row it lands in.
                int newIndex = SortEntry( player );

                if (newIndex >= 0) {
                    leaderboardScrollList.ScrollToItem( newIndex, 0.5f );
                }
            }
        }
        else
            ShowLogin();
    }

    #endregion

    /// <summary>
    /// Affects only the login panel's buttons; the toggle buttons keep their state.
    /// </summary>
    public void EnableButtons(bool pEnabled)
    {
        if(fbLoginButton != null)
            fbLoginButton.controlIsEnabled = pEnabled;

        if (gcLoginButton != null)
            gcLoginButton.controlIsEnabled = pEnabled;
    }   // EnableButtons.
}
