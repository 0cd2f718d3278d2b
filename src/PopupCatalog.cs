/*
 * Builds the game's popups from localized text and icons and hands them, with behaviour callbacks,
 * to PopupManager's show methods for reward, IAP, coin, tutorial and generic popups. Most builders
 * share one protocol: the shown callback saves the device's hardware-button bindings and rebinds
 * them to a popup button, and the hidden or close callback restores the saved set. Button
 * callbacks change game state through Managers.Game, start a MoneyManager purchase, record
 * analytics, or open another popup. Pack purchases started here report back through
 * PackUnlock_Purchase_Callback, which opens the matching confirmation popup. The only mutable
 * state the class keeps is a counter that alternates the two ad-free popup styles.
 */
using System;
using UnityEngine;

/// <summary>
/// The methods return nothing, so any reaction to the player happens inside the callbacks they pass
/// along.
/// </summary>
public static class PopupCatalog {
	//
	// LANGUAGE KEYS
	//
	
	// Rewards
	private const string UNLOCKED_ENDLESS_TITLE = "Reward.UnlockedPack.Title";
	/// <summary>
	/// These are localization keys resolved through LanguageManager.String_TryGetValue, not display
	/// text. The endless title constant holds the same key as the pack and level-row titles, so all
	/// three popups show one title string.
	/// </summary>
	private const string UNLOCKED_ENDLESS_CLOSE = "Reward.UnlockedEndless.Button.NotNow";
	private const string UNLOCKED_ENDLESS_OK = "Reward.UnlockedEndless.Button.TryIt";

	/// <summary>
	/// Keys for a non-endless pack reward; this OK and close pair is also reused as button labels
	/// by Popup_Seedy_Lite_Upsell.
	/// </summary>
	private const string UNLOCKED_PACK_TITLE = "Reward.UnlockedPack.Title";
	private const string UNLOCKED_PACK_CLOSE = "Reward.UnlockedPack.Button.NotNow";
	private const string UNLOCKED_PACK_OK = "Reward.UnlockedPack.Button.TryIt";

	private const string UNLOCKED_LEVELS_TITLE = "Reward.UnlockedPack.Title";
	/// <summary>
	/// Default body key for a row reward; Popup_Reward_LevelRowUnlock replaces it with the pack's
	/// per-row message key when that row has one.
	/// </summary>
	private const string UNLOCKED_LEVELS_BODY = "Reward.UnlockedLevels.Message";
	private const string UNLOCKED_LEVELS_CLOSE = "Reward.UnlockedLevels.Button.Close";
	private const string UNLOCKED_LEVELS_OK = "Reward.UnlockedLevels.Button.Okay";

	/// <summary>
	/// Number of ad-free popups requested so far; Popup_AdFree reads its parity to pick a style and
	/// then increments it. It is not persisted here, so it starts at zero each time the class is
	/// loaded.
	/// </summary>
	private static int adFreePopupCount = 0;
	
	// Pack and Row reward popups
	public static void Popup_Reward_PackUnlock (ShiftPack pUnlockedPack, RewardType pRewardType) {
		// A pack with exactly one shift is handled as an endless pack: it gets the endless text
		// keys and, from pack select, routes straight into gameplay instead of shift select. A
		// pack with two or more shifts, or with none, takes the regular path.
		bool endlessPack = (pUnlockedPack.shifts.Count == 1);
		// Determine which type of reward icon to use
		int amount = 0;
		// The number shown beside the icon is the pack's star or medal unlock requirement. Any
		// other reward type, such as RewardType.Purchase coming from PackUnlock_Purchase_Callback,
		// leaves amount at 0, so the popup receives the string "0".
		if (pRewardType == RewardType.Stars)
			amount = pUnlockedPack.starsToUnlock;
		else if (pRewardType == RewardType.Medals)
			amount = pUnlockedPack.medalsToUnlock;
		
		// Both branches below overwrite all three strings, so these empty starting values are
		// never shown.
		string title = string.Empty;
		string okay = string.Empty;
		string close = string.Empty;
		if (endlessPack) {
			// Endless and regular packs differ only in these three keys; icon, layout and
			// callbacks are the same for both.
			title = LanguageManager.String_TryGetValue(UNLOCKED_ENDLESS_TITLE);
			okay = LanguageManager.String_TryGetValue(UNLOCKED_ENDLESS_OK);
			close = LanguageManager.String_TryGetValue(UNLOCKED_ENDLESS_CLOSE);
		}
		else {
			title = LanguageManager.String_TryGetValue(UNLOCKED_PACK_TITLE);
			okay = LanguageManager.String_TryGetValue(UNLOCKED_PACK_OK);
			close = LanguageManager.String_TryGetValue(UNLOCKED_PACK_CLOSE);
		}

		// The icon is the pack's own art scaled uniformly to 0.68, and the body is the pack's
		// unlockMessage key resolved through the language table; the left button carries the okay
		// text and the right button the close text.
		PopupManager.PopUp_Show_Reward(
			pRewardType: pRewardType, 
			pStarCount: amount.ToString(),
			pTitleString: title, 
			pIconPrefab: pUnlockedPack.packArtPrefab, 
			pIconScale: Vector3.one*0.68f, 
			pMessageString: LanguageManager.String_TryGetValue(pUnlockedPack.unlockMessage),  
			pButtonLeftString: okay,
			pButtonRightString: close,
			pShownCallback: delegate(Popup pPopup) {
				// Saves the current hardware-button bindings, then binds the first and third slots
				// to the left (go to reward) button and leaves the middle slot empty.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: null,
			pOkayCallback: delegate(Popup pPopup) {
				// Track that the user pressed the button to go to the reward.
				AnalyticsManager.PopUp_Reward_Event(pUnlockedPack.id-1, AnalyticsManager.AnalyticsPopUpRewardButtonEvent.Go);
				
				// Go to the proper unlocked pack
				// check if we're on pack select or gameplay, and route accordingly
				if (Managers.Game.gameState == GameState.PACK_SELECT) {
					// If just unlocked an endless pack, send them to endless.
					if (endlessPack)
						RewardPopup.GoToReward((RewardPopup)pPopup, pUnlockedPack, GameState.GAMEPLAY);
					else
						RewardPopup.GoToReward((RewardPopup)pPopup, pUnlockedPack, GameState.SHIFT_SELECT);
				}
				else {
					(pPopup as RewardPopup).__closed = delegate(Popup pPopupClosed) {
						// Outside pack select, routing is deferred to the popup's __closed hook so
						// the scene change starts only after the reward popup has finished
						// closing. RatingManager.Process reports whether it is showing a rating
						// popup; if it is, routing waits for that popup's callback, otherwise this
						// popup routes to pack select itself.
						bool isShowingRatingPopup = RatingManager.Process(true, true, true, delegate(Popup pPopupGeneric) {
							// Routes with the popup handed to this callback, cast to RewardPopup,
							// to pack select for the unlocked pack.
							RewardPopup.GoToReward((pPopupGeneric as RewardPopup), pUnlockedPack, GameState.PACK_SELECT);
						});
						// Go to this pack because you'll be switching away from the current pack
						if (!isShowingRatingPopup)
							RewardPopup.GoToReward((RewardPopup)pPopup, pUnlockedPack, GameState.PACK_SELECT);
					};
				}
			}, 
			pCloseCallback: delegate(Popup pPopup) {
				// Track that the user pressed the button to exit the popup and stay on the current pack.
				if (Managers.Game.currentShift != null)
					if (Managers.Game.currentShift.resultsPanel != null)
						Managers.Game.currentShift.resultsPanel.AndroidButtons_Set();
							
				// The pack id goes to analytics minus one, the same offset as the Go event in the
				// okay path.
				AnalyticsManager.PopUp_Reward_Event(pUnlockedPack.id-1, AnalyticsManager.AnalyticsPopUpRewardButtonEvent.Continue);
				// Restores the bindings saved in the shown callback; this popup passes no hidden
				// callback, so the restore happens here.
				DeviceManager.Android_Buttons_Restore();

				(pPopup as RewardPopup).__closed = delegate(Popup pPopupClosed) {
					// After the popup has closed, the rating check runs with no follow-up action,
					// so nothing is routed on this path.
					RatingManager.Process(true, true, true, null);
				};
			}
		);
	}
	
	/// <summary>
	/// Announces that a new row of levels has opened inside a pack. The argument must be the row's
	/// first level: its index and starsToUnlock drive the row lookup and the count shown, and its
	/// shiftPack supplies art, messages and the routing target.
	/// </summary>
	public static void Popup_Reward_LevelRowUnlock (ShiftData pFirstLevelInRow) {
		int levelIndex = pFirstLevelInRow.index;
		// Integer division maps the level index to its row: with N shifts per row, indices 0 to
		// N-1 give row 0 and N to 2N-1 give row 1.
		int rowIndex = levelIndex / ShiftPack.SHIFTS_PER_ROW;
		ShiftPack pack = pFirstLevelInRow.shiftPack;
		
		// Starts from the pack's type art and switches to a row-specific icon only when the row
		// index lies inside rowUnlockIconPrefabs and that entry is set, so a short or partly empty
		// array falls back instead of throwing.
		GameObject packArt = pack.packTypePrefab;
		if (rowIndex < pack.rowUnlockIconPrefabs.Length && pack.rowUnlockIconPrefabs[rowIndex] != null)
			packArt = pack.rowUnlockIconPrefabs[rowIndex];
		
		// The default key stays unless rowUnlockMessages has a non-empty entry for this row; the
		// chosen key is resolved to text when the popup arguments are built.
		string unlockMessage = UNLOCKED_LEVELS_BODY;
		if (rowIndex < pack.rowUnlockMessages.Length && pack.rowUnlockMessages[rowIndex] != string.Empty)
			unlockMessage = pack.rowUnlockMessages[rowIndex];
		
		// Shows the star requirement of the row's first level and scales the icon to 1.2, larger
		// than the 0.68 used for whole-pack rewards.
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Stars, 
			pStarCount: pFirstLevelInRow.starsToUnlock.ToString(),
			pTitleString: LanguageManager.String_TryGetValue(UNLOCKED_LEVELS_TITLE),
			pIconPrefab: packArt, 
			pIconScale: Vector3.one*1.2f, 
			pMessageString: LanguageManager.String_TryGetValue(unlockMessage),  
			pButtonLeftString: LanguageManager.String_TryGetValue(UNLOCKED_LEVELS_OK),
			pButtonRightString: LanguageManager.String_TryGetValue(UNLOCKED_LEVELS_CLOSE),
			pShownCallback: delegate(Popup pPopup) {
				// Binds the first and third hardware-button slots to the left (okay) button, with
				// the middle slot empty.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: null,
			pOkayCallback: delegate(Popup pPopup) {
				// Unlike the pack reward, this event also carries the level index, with the pack
				// id again sent minus one.
				AnalyticsManager.PopUp_Reward_Event(pFirstLevelInRow.shiftPack.id-1, pFirstLevelInRow.index, AnalyticsManager.AnalyticsPopUpRewardButtonEvent.Go);

				(pPopup as RewardPopup).__closed = delegate(Popup pPopupClosed) {
					// Routing here always waits for the popup to close, whatever the current game
					// state, and always targets shift select for the row's pack. If the rating
					// check shows its own popup, that popup's callback does the routing instead.
					bool isShowingRatingPopup = RatingManager.Process(true, true, true, delegate(Popup pPopupGeneric) {
						RewardPopup.GoToReward((pPopupGeneric as RewardPopup), pFirstLevelInRow.shiftPack, GameState.SHIFT_SELECT);
					});
					// Go to this pack because you'll be switching away from the current pack
					if (!isShowingRatingPopup)
						RewardPopup.GoToReward((RewardPopup)pPopup, pFirstLevelInRow.shiftPack, GameState.SHIFT_SELECT);
				};
			},
			pCloseCallback: delegate(Popup pPopup) {
				// Hands the hardware buttons back to the current shift's results panel when a
				// shift and its panel both exist; if either is null the step is skipped.
				if (Managers.Game.currentShift != null)
					if (Managers.Game.currentShift.resultsPanel != null)
						Managers.Game.currentShift.resultsPanel.AndroidButtons_Set();
				
				// Continue event with the pack id minus one and the level index, mirroring the Go
				// event in the okay path.
				AnalyticsManager.PopUp_Reward_Event(pFirstLevelInRow.shiftPack.id-1, pFirstLevelInRow.index, AnalyticsManager.AnalyticsPopUpRewardButtonEvent.Continue);

				(pPopup as RewardPopup).__closed = delegate(Popup pPopupClosed) {
					// Once the popup has closed, the rating check runs without a follow-up
					// callback.
					RatingManager.Process(true, true, true);
				};
			}
		);
	}
	
	
	#region IAP Popups
	/// <summary>
	/// Offers the full-game unlock after the trial of pack index 1. Unless forceShow is set, a
	/// profile flag for trial 1 turns the call into a no-op; otherwise the pack is unlocked, the
	/// flag is set when the popup appears, and the player can buy or go play the pack.
	/// </summary>
	public static void Popup_IAP_FinishedPack1Trial (bool forceShow = false) {
		// NO LONGER USED IN LITE GAMES ONLY

		// Check to see if user previously chose to pass on this purchases
		if (Managers.Profile.IAP_SawTrialPopup_Get(1) && !forceShow) {
			// Returns before unlocking anything, so a repeat call leaves the pack's unlocked state
			// untouched.
			return;
		}
		
		// Actually unlock it initially, but only for this session in general
		Managers.Game.shiftPacks[1].SetUnlocked(true);
		
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.Standard.Title"), 
			pMessage: LanguageManager.String_TryGetValue("GameUnlock.Popup.Standard.Message"), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.Standard.UnlockButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.Standard.RampageButton"),
			pShownCallback: delegate(Popup pPopup) {
				// Saves the bindings and points the first and third hardware slots at the right
				// button, which opens the trial pack rather than starting the purchase.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.RightButton), null, new DeviceManager.AndroidButtonEvent(pPopup.RightButton));
				// Setting the seen flag in the shown callback records it only if the popup
				// actually appears.
				Managers.Profile.IAP_SawTrialPopup_Set(1);
			},
			pHiddenCallback: delegate(Popup pPopup) {
				// Restores the bindings saved in the shown callback when the popup is hidden,
				// whichever button closed it.
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: delegate(Popup pPopup) {
				// Buy Game Unlock
				MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
					// The purchase callback rechecks the product and ignores failures, so the
					// analytics call fires only on a successful GameUnlock purchase.
					if(product == IAPProduct.GameUnlock && success)
						Managers.Playnomics.PurchasedGameUnlock();
				});
			}, 
			pRightButtonCallback: delegate(Popup pPopup) {
				// Unlock Puzzle
				Managers.Game.currentShiftPack = Managers.Game.shiftPacks[1];
				// currentShiftPack is assigned before SetState, so the new state already sees the
				// trial pack as current.
				Managers.Game.SetState(GameState.PACK_SELECT);
			}
		);
	}
	
	/// <summary>
	/// Same flow as the pack-1 trial popup, but for pack index 2, its own seen flag and a different
	/// set of text keys.
	/// </summary>
	public static void Popup_IAP_FinishedPack2Trial (bool forceShow = false) {
		// NO LONGER USED IN LITE GAMES ONLY
		
		// Check to see if user previously chose to pass on this purchases
		if (Managers.Profile.IAP_SawTrialPopup_Get(2) && !forceShow) {
			// Skips everything when trial 2 was already seen, unless forceShow overrides the flag.
			return;
		}
		
		// Actually unlock it initially, but only for this session in general
		Managers.Game.shiftPacks[2].SetUnlocked(true);
		
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.Rampage.Title"), 
			pMessage: LanguageManager.String_TryGetValue("GameUnlock.Popup.Rampage.Message"), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.Rampage.UnlockButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.Rampage.PuzzleButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				// First and third hardware slots go to the right button, which opens pack index 2.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.RightButton), null, new DeviceManager.AndroidButtonEvent(pPopup.RightButton));
				// Records trial 2 as seen only once the popup is on screen.
				Managers.Profile.IAP_SawTrialPopup_Set(2);
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: delegate(Popup pPopup) {
				// Buy Game Unlock
				MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
					// Only a successful GameUnlock purchase reaches the analytics call; failures
					// are dropped here.
					if(product == IAPProduct.GameUnlock && success)
						Managers.Playnomics.PurchasedGameUnlock();
				});
			}, 
			pRightButtonCallback: delegate(Popup pPopup) {
				// Unlock Puzzle
				Managers.Game.currentShiftPack = Managers.Game.shiftPacks[2];
				// Pack index 2 becomes current before the switch to pack select.
				Managers.Game.SetState(GameState.PACK_SELECT);
			}
		);
	}
	
	/// <summary>
	/// Trial-complete prompt for index 3. Unlike the first two trial popups it unlocks no pack, and
	/// the buttons are reversed: the left button is a not-now with no callback and the right button
	/// starts the purchase.
	/// </summary>
	public static void Popup_IAP_FinishedPack3Trial (bool forceShow = false) {
		// NO LONGER USED IN LITE GAMES ONLY
		
		// Check to see if user previously chose to pass on this purchases
		if (Managers.Profile.IAP_SawTrialPopup_Get(3) && !forceShow) {
			// The trial 3 seen flag suppresses the popup unless forceShow is passed.
			return;
		}
		
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.TrialComplete.Title"), 
			pMessage: LanguageManager.String_TryGetValue("GameUnlock.Popup.TrialComplete.Message"), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.TrialComplete.NotNowButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.TrialComplete.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				// Hardware slots point at the left (not now) button, so the device buttons dismiss
				// rather than buy.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
				// Sets the trial 3 seen flag once the popup has been shown.
				Managers.Profile.IAP_SawTrialPopup_Set(3);
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Game Unlock
				MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
					// Analytics fire only when the returned product is GameUnlock and the purchase
					// succeeded.
					if(product == IAPProduct.GameUnlock && success)
						Managers.Playnomics.PurchasedGameUnlock();
				});
			}
		);
	}
	
	/// <summary>
	/// Game-unlock upsell with no seen flag, so it appears on every call; the left button has no
	/// callback of its own and the right button buys GameUnlock.
	/// </summary>
	public static void Popup_IAP_Upsell () {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.UnlockUpsell.Title"), 
			pMessage: LanguageManager.String_TryGetValue("GameUnlock.Popup.UnlockUpsell.Message"), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.UnlockUpsell.NotNowButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.Popup.UnlockUpsell.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				// First and third hardware slots are bound to the left button.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Game Unlock
				MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
					// Same product and success check as the other GameUnlock purchases.
					if(product == IAPProduct.GameUnlock && success)
						Managers.Playnomics.PurchasedGameUnlock();
				});
			}
		);
	}
	
	/// <summary>
	/// Confirms the game-unlock purchase. The pack is looked up by ID 4, not by list index, and
	/// only its art is used here; RewardType.Purchase with an empty count string means no number is
	/// passed beside the icon.
	/// </summary>
	public static void Popup_IAP_PurchaseConfirmed () {
		ShiftPack shiftPack = Managers.Game.GetShiftPackFromID(4);
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Purchase, 
			pStarCount: String.Empty, 
			pTitleString: LanguageManager.String_TryGetValue("GameUnlock.Popup.GameUnlocked.Title"), 
			pIconPrefab: shiftPack.packArtPrefab, 
			pIconScale: Vector3.one*0.6f, 
			pMessageString: LanguageManager.String_TryGetValue("GameUnlock.Popup.GameUnlocked.Message"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("GameUnlock.Popup.GameUnlocked.TryItButton"),
			pButtonRightString: LanguageManager.String_TryGetValue("GameUnlock.Popup.GameUnlocked.NotNowButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				// Hardware slots are bound to the left (try it) button.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: delegate(Popup pPopup) {
				// Looks the pack up again at tap time instead of reusing the one fetched above,
				// then switches to pack select with it as current.
				Managers.Game.currentShiftPack = Managers.Game.GetShiftPackFromID(4);	// Unlocked by purchasing game
				Managers.Game.SetState(GameState.PACK_SELECT);
			}, 
			pCloseCallback: null
		);
	}
	
	// REQUIRED for Rampage locks
	public static void Popup_IAP_RampageLocked(int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.RampageLocked.Title"), 
			pMessage: LanguageManager.String_TryGetValue("GameUnlock.PopUp.RampageLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.RampageLocked.LetsGoButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.RampageLocked.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				// Saves the current hardware bindings, then binds the first and third slots to the
				// left button; the hidden callback restores them. The message above has every
				// <HOWMANY> token replaced with pStarsNeeded.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Starts a GameUnlock purchase; its callback only reports a successful GameUnlock
				// to analytics and opens no confirmation popup.
				MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
					if(product == IAPProduct.GameUnlock && success)
						Managers.Playnomics.PurchasedGameUnlock();
				});
			}
		);
	}
	
	// REQUIRED for Puzzle locks
	public static void Popup_IAP_PuzzleLocked(int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.PuzzleLocked.Title"), 
			pMessage: LanguageManager.String_TryGetValue("GameUnlock.PopUp.PuzzleLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.PuzzleLocked.LetsGoButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.PuzzleLocked.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				// Same binding pattern as the rampage-locked popup: save, then first and third
				// slots to the left button.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buys GameUnlock, the same product as the rampage-locked popup; the star count
				// only changes the message text.
				MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
					if(product == IAPProduct.GameUnlock && success)
						Managers.Playnomics.PurchasedGameUnlock();
				});
			}
		);
	}
	#endregion
	
	#region AdFree Popups
	/// <summary>
	/// Alternates the two ad-free styles on successive calls: counts 0, 2, 4 pick V1 and 1, 3, 5
	/// pick V2.
	/// </summary>
	public static void Popup_AdFree () {
		// Parity test on the call counter; if the counter ever wraps past int.MaxValue it lands on
		// int.MinValue, which is even, and the alternation carries on.
		if (adFreePopupCount % 2 == 0)
			Popup_AdFree_V1 ();
		else
			Popup_AdFree_V2 ();
		// Incrementing after the branch is what makes the first call show V1.
		adFreePopupCount ++;
	}
	
	/// <summary>
	/// Ad-free offer in the PopupType.AdFree style; the left button has no callback and the right
	/// button buys IAPProduct.AdFree.
	/// </summary>
	public static void Popup_AdFree_V1 () {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP_Special(
			pTitle: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.Title"), 
			pMessage: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.Message"), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.NotNowButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				// Hardware slots go to the left (not now) button.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				MoneyManager.Purchase(IAPProduct.AdFree, delegate(IAPProduct product, bool success) {
					// Only a successful AdFree purchase is reported to analytics; no confirmation
					// popup is opened from here.
					if(product == IAPProduct.AdFree && success)
						Managers.Playnomics.PurchasedAdFree();
				});
			},
			pStyle: PopupType.AdFree			
		);
	}
	
	/// <summary>
	/// Same text, bindings and purchase flow as V1; only pStyle differs, using
	/// PopupType.AdFreeSeedy.
	/// </summary>
	public static void Popup_AdFree_V2 () {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP_Special(
			pTitle: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.Title"), 
			pMessage: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.Message"), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.NotNowButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("AdFree.PopUp.DisableAds.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Same AdFree purchase and success check as V1.
				MoneyManager.Purchase(IAPProduct.AdFree, delegate(IAPProduct product, bool success) {
					if(product == IAPProduct.AdFree && success)
						Managers.Playnomics.PurchasedAdFree();
				});
			},
			pStyle: PopupType.AdFreeSeedy			
		);
	}
	
	/// <summary>
	/// Thank-you popup for the ad-free purchase. It borrows the art of the pack with ID 2, shows a
	/// single button and passes no okay or close action, so dismissing it changes no game state
	/// here.
	/// </summary>
	public static void Popup_AdFree_PurchaseConfirm () {
		ShiftPack shiftPack = Managers.Game.GetShiftPackFromID(2);
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Purchase, 
			pStarCount: String.Empty, 
			pTitleString: LanguageManager.String_TryGetValue("AdFree.Purchase.Success.Title"), 
			pIconPrefab: shiftPack.packArtPrefab, 
			pIconScale: Vector3.one*0.68f, 
			pMessageString: LanguageManager.String_TryGetValue("AdFree.Purchase.Success.Message"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("AdFree.Purchase.Success.Button"),
			pButtonRightString: null,
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				// The single button is bound to the first and third hardware slots.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null, 
			pCloseCallback: null
		);
	}
	#endregion
	
	
	#region Pack Unlock IAP Popups
	
	#region Pack Popups
	/// <summary>
	/// Pack-select lock for IAPProduct.Rampage: no title, a body with the star count put in place
	/// of &lt;HOWMANY&gt;, a back button with no callback, and an unlock button whose result goes
	/// through PackUnlock_Purchase_Callback.
	/// </summary>
	public static void Popup_PackUnlock_RampageLocked(int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.RampageLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				// Restores the saved bindings whichever way the popup is hidden.
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Rampage
				MoneyManager.Purchase(IAPProduct.Rampage, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	// For rampage when tapping locked level
	public static void Popup_PackUnlock_RampageLevelsLocked(int pStarsNeeded, Action<Popup> pBackButtonCallback) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty,
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LevelsStarLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				// This level-lock variant matches the pack lock except for the shared
				// LevelsStarLocked message and the caller's back action on the left button.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: pBackButtonCallback,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buying rampage
				MoneyManager.Purchase(IAPProduct.Rampage, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Puzzle pack lock: the right button buys IAPProduct.Puzzle, and on success
	/// PackUnlock_Purchase_Callback opens the Puzzle confirmation popup.
	/// </summary>
	public static void Popup_PackUnlock_PuzzleLocked(int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.PuzzleLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				// The left button takes the first and third hardware slots.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Puzzle
				MoneyManager.Purchase(IAPProduct.Puzzle, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Level-lock variant for the Puzzle pack. pBackButtonCallback becomes the left-button action,
	/// so the caller decides what Back does; every levels-locked popup here uses the same
	/// LevelsStarLocked message key.
	/// </summary>
	public static void Popup_PackUnlock_PuzzleLevelsLocked(int pStarsNeeded, Action<Popup> pBackButtonCallback) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LevelsStarLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: pBackButtonCallback,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Puzzle
				MoneyManager.Purchase(IAPProduct.Puzzle, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Lock for IAPProduct.Frankenfizzy, with the same layout and purchase routing as the other
	/// pack locks.
	/// </summary>
	public static void Popup_PackUnlock_FrankenfizzyLocked(int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.FrankenfizzyLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				// Left button on the first and third hardware slots.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Frankenfizzy
				MoneyManager.Purchase(IAPProduct.Frankenfizzy, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Level-lock variant for IAPProduct.Frankenfizzy, with the caller's back action on the left
	/// button.
	/// </summary>
	public static void Popup_PackUnlock_FrankenfizzyLevelsLocked(int pStarsNeeded, Action<Popup> pBackButtonCallback) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LevelsStarLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: pBackButtonCallback,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Frankenfizzy
				MoneyManager.Purchase(IAPProduct.Frankenfizzy, PackUnlock_Purchase_Callback);
			}
		);
	}
	/// <summary>
	/// Lock for IAPProduct.BalancedBreakfast. Its message key comes from the GameUnlock group while
	/// its button keys come from LiteGameUnlock; the purchase result goes through
	/// PackUnlock_Purchase_Callback.
	/// </summary>
	public static void Popup_PackUnlock_BalancedBreakfastLocked(int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("GameUnlock.PopUp.BalancedBreakfastLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				// Left button on the first and third hardware slots; the hidden callback restores
				// them.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Balanced Breakfast
				MoneyManager.Purchase(IAPProduct.BalancedBreakfast, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Level-lock variant for IAPProduct.BalancedBreakfast, with the caller's back action on the
	/// left button.
	/// </summary>
	public static void Popup_PackUnlock_BalancedBreakfastLevelsLocked(int pStarsNeeded, Action<Popup> pBackButtonCallback) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LevelsStarLocked.Message").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: pBackButtonCallback,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Balanced Breakfast
				MoneyManager.Purchase(IAPProduct.BalancedBreakfast, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	#endregion
	
	#region Purchase Complete
	/// <summary>
	/// Makes pack index 1 current before the popup appears, so it is already selected whichever
	/// button the player picks. Okay leaves for shift select unless already there; close only
	/// leaves when in gameplay.
	/// </summary>
	public static void Popup_PackUnlock_RampagePurchaseConfirmed () {
		Managers.Game.currentShiftPack = Managers.Game.shiftPacks[1];
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Purchase, 
			pStarCount: String.Empty, 
			pTitleString: LanguageManager.String_TryGetValue("Reward.UnlockedPack.Title"), 
			pIconPrefab: Managers.Game.shiftPacks[1].packArtPrefab, 
			pIconScale: Vector3.one*0.68f, 
			pMessageString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockedRampage.Message"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LetsGoButton"),
			pButtonRightString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				// Hardware slots go to the left (let's go) button.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: delegate(Popup pPopup) {
				// No route is requested when the game already shows shift select.
				if (Managers.Game.gameState != GameState.SHIFT_SELECT)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.shiftPacks[1], GameState.SHIFT_SELECT);
			}, 
			pCloseCallback: delegate(Popup pPopup) {
				// Back forces a move only when the popup appeared during gameplay; from pack or
				// shift select the player stays where they are.
				if (Managers.Game.gameState == GameState.GAMEPLAY)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.shiftPacks[1], GameState.SHIFT_SELECT);
			}			
		);
	}
	
	/// <summary>
	/// Same flow as the index-1 confirmation, for pack index 2 and its own message.
	/// </summary>
	public static void Popup_PackUnlock_PuzzlePurchaseConfirmed () {
		Managers.Game.currentShiftPack = Managers.Game.shiftPacks[2];
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Purchase, 
			pStarCount: String.Empty, 
			pTitleString: LanguageManager.String_TryGetValue("Reward.UnlockedPack.Title"), 
			pIconPrefab: Managers.Game.shiftPacks[2].packArtPrefab, 
			pIconScale: Vector3.one*0.68f, 
			pMessageString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockedPuzzle.Message"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LetsGoButton"),
			pButtonRightString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: delegate(Popup pPopup) {
				// Routes to shift select for pack index 2 unless the game already shows shift
				// select.
				if (Managers.Game.gameState != GameState.SHIFT_SELECT)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.shiftPacks[2], GameState.SHIFT_SELECT);
			}, 
			pCloseCallback: delegate(Popup pPopup) {
				// Only gameplay triggers a route on close.
				if (Managers.Game.gameState == GameState.GAMEPLAY)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.shiftPacks[2], GameState.SHIFT_SELECT);
			}			
		);
	}
	
	/// <summary>
	/// Confirmation for pack index 3, with the same current-pack, okay and close rules.
	/// </summary>
	public static void Popup_PackUnlock_FrankenfizzyPurchaseConfirmed () {
		Managers.Game.currentShiftPack = Managers.Game.shiftPacks[3];
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Purchase, 
			pStarCount: String.Empty, 
			pTitleString: LanguageManager.String_TryGetValue("Reward.UnlockedPack.Title"), 
			pIconPrefab: Managers.Game.shiftPacks[3].packArtPrefab, 
			pIconScale: Vector3.one*0.68f, 
			pMessageString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockedFrankenfizzy.Message"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LetsGoButton"),
			pButtonRightString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: delegate(Popup pPopup) {
				// Routes to pack index 3 unless already at shift select.
				if (Managers.Game.gameState != GameState.SHIFT_SELECT)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.shiftPacks[3], GameState.SHIFT_SELECT);
			}, 
			pCloseCallback: delegate(Popup pPopup) {
				// Close routes only from gameplay.
				if (Managers.Game.gameState == GameState.GAMEPLAY)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.shiftPacks[3], GameState.SHIFT_SELECT);
			}			
		);
	}
	/// <summary>
	/// Unlike the index-based confirmations above, this one finds its pack by ID 9 and scales its
	/// art to 0.6.
	/// </summary>
	public static void Popup_PackUnlock_BalancedBreakfastPurchaseConfirmed () {
		ShiftPack unlockedPack = Managers.Game.GetShiftPackFromID(9);	// Balanced Breakfast
		// Stored as current before showing; both callbacks below route with currentShiftPack as
		// read at tap time, so they follow any reassignment made while the popup is open.
		Managers.Game.currentShiftPack = unlockedPack;
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Purchase, 
			pStarCount: String.Empty, 
			pTitleString: LanguageManager.String_TryGetValue("Reward.UnlockedPack.Title"), 
			pIconPrefab: unlockedPack.packArtPrefab, 
			pIconScale: Vector3.one*0.6f, 
			pMessageString: LanguageManager.String_TryGetValue("Unlock.Pack.BalancedBreakfast"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LetsGoButton"),
			pButtonRightString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: delegate(Popup pPopup) {
				// Reads currentShiftPack when tapped, not the local captured above.
				if (Managers.Game.gameState != GameState.SHIFT_SELECT)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.currentShiftPack, GameState.SHIFT_SELECT);
			}, 
			pCloseCallback: delegate(Popup pPopup) {
				// Close routes only from gameplay, again with the current pack.
				if (Managers.Game.gameState == GameState.GAMEPLAY)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.currentShiftPack, GameState.SHIFT_SELECT);
			}			
		);
	}
	
	/// <summary>
	/// Lock for IAPProduct.FoodFight; starsNeeded fills &lt;HOWMANY&gt;, and a successful purchase
	/// leads to the ID-10 confirmation through PackUnlock_Purchase_Callback.
	/// </summary>
	public static void Popup_PackUnlock_FoodFightLocked(int starsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.FoodFightLocked.Message").Replace("<HOWMANY>", starsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Food Fight
				MoneyManager.Purchase(IAPProduct.FoodFight, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Level-lock variant for IAPProduct.FoodFight, with the caller's back action on the left
	/// button.
	/// </summary>
	public static void Popup_PackUnlock_FoodFightLevelsLocked(int starsNeeded, Action<Popup> pBackButtonCallback) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty,
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LevelsStarLocked.Message").Replace("<HOWMANY>", starsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: pBackButtonCallback,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Buy Food Fight
				MoneyManager.Purchase(IAPProduct.FoodFight, PackUnlock_Purchase_Callback);
			}
		);
	}
	/// <summary>
	/// Looks the pack up by ID 10 and makes it current before showing; its icon scale is 0.75.
	/// </summary>
	public static void Popup_PackUnlock_FoodFightPurchaseConfirmed () {
		ShiftPack unlockedPack = Managers.Game.GetShiftPackFromID(10);	// Food Fight
		Managers.Game.currentShiftPack = unlockedPack;
		PopupManager.PopUp_Show_Reward(
			pRewardType: RewardType.Purchase, 
			pStarCount: String.Empty, 
			pTitleString: LanguageManager.String_TryGetValue("Reward.UnlockedPack.Title"), 
			pIconPrefab: unlockedPack.packArtPrefab, 
			pIconScale: Vector3.one*0.75f, 
			pMessageString: LanguageManager.String_TryGetValue("Unlock.Pack.FoodFight"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LetsGoButton"),
			pButtonRightString: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: delegate(Popup pPopup) {
				// Reads currentShiftPack at tap time, like the ID-9 confirmation.
				if (Managers.Game.gameState != GameState.SHIFT_SELECT)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.currentShiftPack, GameState.SHIFT_SELECT);
			}, 
			pCloseCallback: delegate(Popup pPopup) {
				// Close routes only when the game is in gameplay.
				if (Managers.Game.gameState == GameState.GAMEPLAY)
					RewardPopup.GoToReward(pPopup as RewardPopup, Managers.Game.currentShiftPack, GameState.SHIFT_SELECT);
			}			
		);
	}
	
	/// <summary>
	/// Medal-based lock: pMedalsNeeded fills &lt;HOWMANY&gt;. A successful
	/// IAPProduct.UltimateBagger purchase comes back through PackUnlock_Purchase_Callback, which
	/// shows the generic pack reward for the pack with ID 4.
	/// </summary>
	public static void Popup_PackUnlock_UltimateBaggerLocked(int pMedalsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UltimateBaggerLocked.Message").Replace("<HOWMANY>", pMedalsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// The result handler decides what follows; this callback only starts the purchase.
				MoneyManager.Purchase(IAPProduct.UltimateBagger, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Medal lock for IAPProduct.EndlessRampage; on success the handler shows the pack reward for
	/// ID 5.
	/// </summary>
	public static void Popup_PackUnlock_EndlessRampageLocked(int pMedalsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.EndlessRampageLocked.Message").Replace("<HOWMANY>", pMedalsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				MoneyManager.Purchase(IAPProduct.EndlessRampage, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	/// <summary>
	/// Medal lock for IAPProduct.PowerSurge; on success the handler shows the pack reward for ID 6.
	/// </summary>
	public static void Popup_PackUnlock_PowerSurgeLocked(int pMedalsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.PowerSurgeLocked.Message").Replace("<HOWMANY>", pMedalsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				MoneyManager.Purchase(IAPProduct.PowerSurge, PackUnlock_Purchase_Callback);
			}
		);
	}
	
	
	/// <summary>
	/// Shared result handler for every pack purchase started in this region. On success it reports
	/// the product to analytics and opens that product's confirmation; on failure it sends a player
	/// in gameplay back to shift select and otherwise does nothing.
	/// </summary>
	private static void PackUnlock_Purchase_Callback(IAPProduct pProduct, bool pSuccess) {
		if (pSuccess) {
			// Analytics is recorded before the confirmation, for any successful product, including
			// ones the switch below does not list.
			Managers.Playnomics.PurchasedPack(pProduct);
			
			// Products with their own confirmation builders go to them; the last three reuse
			// Popup_Reward_PackUnlock with RewardType.Purchase, which shows a count of "0". A
			// product with no case here gets no popup.
			switch(pProduct) {
			case IAPProduct.Rampage:
				Popup_PackUnlock_RampagePurchaseConfirmed();
				break;
				
			case IAPProduct.Puzzle:
				Popup_PackUnlock_PuzzlePurchaseConfirmed();
				break;
				
			case IAPProduct.Frankenfizzy:
				Popup_PackUnlock_FrankenfizzyPurchaseConfirmed();
				break;
				
			case IAPProduct.BalancedBreakfast:
				Popup_PackUnlock_BalancedBreakfastPurchaseConfirmed();
				break;
				
			case IAPProduct.FoodFight:
				Popup_PackUnlock_FoodFightPurchaseConfirmed();
				break;
				
			case IAPProduct.UltimateBagger:
				// Popup_Reward_PackUnlock treats the pack as endless if it has exactly one shift,
				// which changes its text and where okay routes.
				Popup_Reward_PackUnlock(Managers.Game.GetShiftPackFromID(4), RewardType.Purchase);
				break;
				
			case IAPProduct.EndlessRampage:
				Popup_Reward_PackUnlock(Managers.Game.GetShiftPackFromID(5), RewardType.Purchase);
				break;
				
			case IAPProduct.PowerSurge:
				Popup_Reward_PackUnlock(Managers.Game.GetShiftPackFromID(6), RewardType.Purchase);
				break;
			}
		}
		// Fail
		else {
			// If failing and in gameplay, go back to level selection
			if(Managers.Game.gameState == GameState.GAMEPLAY)
				Managers.Game.SetState(GameState.SHIFT_SELECT);
		}
	}
	
	#endregion
	
	#endregion
	
	
	
	#region Lite Popups
	/// <summary>
	/// Lite lock message with the star requirement substituted. Unlock buys nothing in the app: one
	/// build target opens the paid version directly and every other target opens the Lite upsell
	/// popup.
	/// </summary>
	public static void Popup_Lite_RampageLocked (int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.RampageLocked.MessageShorter").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.Standard.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup popup) {
				// The upsell is tagged PackSelectUpsellIcon, but Popup_Lite_Upsell records that
				// tag only if the player presses its unlock button.
				if (BuildSettings.BuildTarget == HVBuildTarget.Fuhu)
					LiteManager.LinkToPaidVersion();
				else
					Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
			}
		);
	}
	
	/// <summary>
	/// Same lock-then-upsell flow for the Puzzle pack.
	/// </summary>
	public static void Popup_Lite_PuzzleLocked (int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.PuzzleLocked.MessageShorter").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.Standard.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup popup) {
				// Build-target branch identical to the other Lite locks.
				if (BuildSettings.BuildTarget == HVBuildTarget.Fuhu)
					LiteManager.LinkToPaidVersion();
				else
					Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
			}
		);
	}
	
	/// <summary>
	/// Same lock-then-upsell flow for the Frankenfizzy pack.
	/// </summary>
	public static void Popup_Lite_FrankenfizzyLocked (int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.FrankenfizzyLocked.MessageShorter").Replace("<HOWMANY>", pStarsNeeded.ToString()),
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.Standard.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup popup) {
				// Paid-version link on one target, upsell popup on the rest.
				if (BuildSettings.BuildTarget == HVBuildTarget.Fuhu)
					LiteManager.LinkToPaidVersion();
				else
					Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
			}
		);
	}
	
	/// <summary>
	/// Same lock-then-upsell flow for the Balanced Breakfast pack.
	/// </summary>
	public static void Popup_Lite_BalancedBreakfastLocked (int pStarsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BalancedBreakfastLocked.MessageShorter").Replace("<HOWMANY>", pStarsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.Standard.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup popup) {
				if (BuildSettings.BuildTarget == HVBuildTarget.Fuhu)
					LiteManager.LinkToPaidVersion();
				else
					Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
			}
		);
	}
	
	/// <summary>
	/// Uses the full FoodFightLocked message key where the other Lite locks use their
	/// MessageShorter keys.
	/// </summary>
	public static void Popup_Lite_FoodFightLocked (int starsNeeded) {
		// Then finally display the popup
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.FoodFightLocked.Message").Replace("<HOWMANY>", starsNeeded.ToString()), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.BackButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.Standard.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup popup) {
				if (BuildSettings.BuildTarget == HVBuildTarget.Fuhu)
					LiteManager.LinkToPaidVersion();
				else
					Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.PackSelectUpsellIcon);
			}
		);
	}
	
	// Show when moving to a locked level before 72 levels have been completed.
	// (Because you are starred locked then, not locked locked)
	public static void Popup_Lite_NextLevelLocked () {
		// Both buttons end by loading the next shift, so play continues either way; the right
		// button first records the NextLevelLocked tag and opens the paid version.
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.ContentUnavailable.NextLevel.Message"), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.NotNowButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.LetsGoButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: delegate(Popup pPopup) {
				// Load next shift anyways
				Managers.Game.currentShiftPack.LoadNextShift();
			}, 
			pRightButtonCallback: delegate(Popup pPopup) {
				// Go to Paid version page
				AnalyticsManager.Lite_Set(AnalyticsManager.AnalyticsLite.NextLevelLocked);
				// The paid-version link is opened before the next shift loads.
				LiteManager.LinkToPaidVersion();
				
				// Load next shift anyways
				Managers.Game.currentShiftPack.LoadNextShift();
			}
		);
	}
	
	/// <summary>
	/// Shows the Lite upsell the first time all levels are completed, gated by a profile flag.
	/// </summary>
	public static void Popup_Lite_CompletedAllLevels () {
		// Only show if this is the first time completing the game ever
		if(!Managers.Profile.Lite_SawGameFinishedPopup_Get()) {
			// The flag is set before the upsell is built, so the popup is not offered again while
			// the flag stays set, whatever the player chooses.
			Managers.Profile.Lite_SawGameFinishedPopup_Set(true);
			// Tagged AllLevelsComplete; the tag is recorded only if the player taps unlock.
			Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.AllLevelsComplete);
		}
	}
	
	/// <summary>
	/// Generic Lite upsell. pWhere names where the prompt came from and is sent to analytics only
	/// when unlock is pressed; the not-now button has no callback.
	/// </summary>
	public static void Popup_Lite_Upsell (AnalyticsManager.AnalyticsLite pWhere) {
		// The message key depends on the build target: one target gets its own variant of the
		// upsell text.
		PopupManager.Popup_Show_IAP(
			pTitle: String.Empty, 
			pMessage: (BuildSettings.BuildTarget == HVBuildTarget.Incross ? LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.Upsell.Message.Incross") : LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.Upsell.Message")), 
			pButtonLeftTitle: LanguageManager.String_TryGetValue("LiteGameUnlock.PopUp.NotNowButton"),
			pButtonRightTitle: LanguageManager.String_TryGetValue("GameUnlock.PopUp.Standard.UnlockButton"),
			pShownCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton), null, new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pLeftButtonCallback: null,
			pRightButtonCallback: delegate(Popup pPopup) {
				// Analytics first, then the paid-version link.
				AnalyticsManager.Lite_Set(pWhere);
				LiteManager.LinkToPaidVersion();
			}
		);
	}
	#endregion
	
	
	#region Title Bar Popups
	/// <summary>
	/// Tells the player how many free coins they received; the count is inserted into the localized
	/// template and no icon is shown.
	/// </summary>
	public static void Popup_Coins_Freebie (int pFreeCoinCount) {
		string freebieMessage = LanguageManager.String_TryGetValue("Popup.FreeCoins.Message");
		// The template needs a {0} slot, and a higher index such as {1} would make string.Format
		// throw. N0 adds group separators without decimals, e.g. 12500 becomes 12,500 under an
		// English culture, and the number sits between two bracketed tags.
		freebieMessage = string.Format(freebieMessage, "[#FFDE59]" + pFreeCoinCount.ToString("N0") + "[#FFFFFF]");
		
		PopupManager.Popup_Show_Coin(
			pTitleString: LanguageManager.String_TryGetValue("Popup.FreeCoins.Title"),
			pDescriptionString: freebieMessage,
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: null,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				// Cast with as to reach the coin popup's message label.
				CoinPopup p = popup as CoinPopup;
				
				// Applies the font template for the message key to the label, passing its current
				// local position.
				LanguageManager.FontTemplate_Set("Popup.FreeCoins.Message", ref p.messageLabel, p.messageLabel.transform.localPosition);
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Shows stars and medals earned alongside the coins each paid. Returns at once when
	/// FrenzyMode.inst is null, because the icon prefab is read from its resources.
	/// </summary>
	public static void Popup_Coins_PerformanceFreebie (int pStarCount, int pMedalCount, int pStarCoins, int pMedalCoins) {
		if (FrenzyMode.inst == null) return;
		
		PopupManager.Popup_Show_Coin(
			pTitleString: LanguageManager.String_TryGetValue("Popup.FreeCoins.Title"),
			pDescriptionString: String.Empty,
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: FrenzyMode.inst.resources.tutorialCoinsEarnedPrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				// The four counts are pushed into the icon's CoinsEarnedUI component in the shown
				// callback, once GetIcon can return the popup's icon.
				CoinsEarnedUI icon = popup.GetIcon().GetComponent<CoinsEarnedUI>();
				icon.SetData(pStarCount, pMedalCount, pStarCoins, pMedalCoins);
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Expects FrenzyMode.inst to be set, since the icon prefab is read from its resources when
	/// this method runs.
	/// </summary>
	public static void Popup_Tutorial_Welcome () {
		PopupManager.Popup_Show_Tutorial(
			pTitleString: LanguageManager.String_TryGetValue("Tutorial.Welcome.Title"),
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: FrenzyMode.inst.resources.tutorialWelcomePrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				// Saves the bindings and routes the first and third hardware slots to the single
				// button.
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Match tutorial with the same single-button, save and restore pattern.
	/// </summary>
	public static void Popup_Tutorial_Match345 () {
		PopupManager.Popup_Show_Tutorial(
			pTitleString: LanguageManager.String_TryGetValue("Tutorial.Match3.Title"),
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: FrenzyMode.inst.resources.tutorialMatch345Prefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Multiplier tutorial; it passes an empty title and relies on the icon prefab.
	/// </summary>
	public static void Popup_Tutorial_Multiplier () {
		PopupManager.Popup_Show_Tutorial(
			pTitleString: String.Empty,
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: FrenzyMode.inst.resources.tutorialMultiplierPrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Coins tutorial; showing it also records in the profile that it was seen.
	/// </summary>
	public static void Popup_Tutorial_Coins () {
		PopupManager.Popup_Show_Tutorial(
			pTitleString: LanguageManager.String_TryGetValue("Tutorial.Coins.Title"),
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: FrenzyMode.inst.resources.tutorialCoinsPrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
				
				// Set from the shown callback, so only a tutorial that actually appeared is
				// recorded.
				Managers.Profile.Tutorial_SawCoinsTutorial_Set(true);
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	public static void Popup_Frenzy_Restart(Action<Popup> pRestartCallback) {
	}

	/// <summary>
	/// Result of a leaderboard reset that paid out: the four values are written into tokens in the
	/// popup's text after it appears.
	/// </summary>
	public static void Popup_LeaderboardReset_Success (int pScore, int pRank, int pActiveFriends, int pBonusCoins) {
		PopupManager.Popup_Show_Tutorial(
			pTitleString: String.Empty,
			pButtonLeftString: LanguageManager.String_TryGetValue("Tutorial.Coins.Message.3"),
			pIcon: Settings.Gui.leaderboardResetSuccessPrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				// You got X score for rank # on a leaderboard that had Yfriends in the Top 10.
				popup.ReplaceText("<SCORE>", "[#FFDE59]" + Util.FormatScore(pScore) + "[#FFFFFF]");
				// Rank and friend count are plain integers; score and bonus go through the Util
				// formatters, and the score is wrapped in bracketed tags like other highlighted
				// numbers here.
				popup.ReplaceText("<RANK>", pRank.ToString());
				popup.ReplaceText("<FRIENDCOUNT>", pActiveFriends.ToString());
				popup.ReplaceText("<BONUSCOINS>", Util.FormatCoins(pBonusCoins));
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}

	/// <summary>
	/// Failed reset: only the bonus coin count is substituted.
	/// </summary>
	public static void Popup_LeaderboardReset_Failure (int pBonusCoins) {
		PopupManager.Popup_Show_Tutorial(
			pTitleString: String.Empty,
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: Settings.Gui.leaderboardResetFailurePrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				popup.ReplaceText("<BONUSCOINS>", Util.FormatCoins(pBonusCoins));
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Confirmation after a challenge is sent: a "to" line with the friend's name, a blank line,
	/// then the challenge message with the score.
	/// </summary>
	public static void Popup_Challenge_Sent (string pFriendName, string pPlayerScore) {
		string to = LanguageManager.String_TryGetValue("GameCenter.Challenge.Confirmation.To");
		string message = LanguageManager.String_TryGetValue("GameCenter.Challenge.Message");
		to = to + " " + pFriendName;
		// pPlayerScore is inserted as given, between bracketed tags, in place of every <POINTS>
		// token.
		message = message.Replace("<POINTS>", "[#FFDE59]" + pPlayerScore + "[#FFFFFF]");
		
		PopupManager.PopUp_Show_Generic(
			pTitle: String.Empty,
			pIconPrefab: FrenzyMode.inst.resources.gameCenterIconPrefab,
			pIconScale: Vector3.one,
			pIconOffset: Vector3.up,
			pMessage: to + "\n\n" + message,  
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pButtonRightString: String.Empty,
			pShownSFX: null,
			pShownCallback: delegate(Popup popup) {
				// Direct cast, so a popup of another type here throws instead of yielding null.
				GenericPopup p = (GenericPopup)popup;
				LanguageManager.FontTemplate_Set("GameCenter.Challenge.Confirmation.Message", ref p.messageLabel, p.messageLabel.transform.localPosition);
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null, 
			pCloseCallback: null
		);
	}
	
	/// <summary>
	/// Promo popup whose buttons reuse the pack-reward try-it and not-now keys; try it makes the
	/// frenzy pack current and starts gameplay.
	/// </summary>
	public static void Popup_Seedy_Lite_Upsell () {
		string message = LanguageManager.String_TryGetValue("Popup.BootyPromo.Message.1");
		PopupManager.PopUp_Show_Generic(
			pTitle: LanguageManager.String_TryGetValue("Popup.BootyPromo.Title"), 
			pIconPrefab: Settings.Gui.tryFrenzyPrefab, 
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pMessage: message,  
			pButtonLeftString: LanguageManager.String_TryGetValue(PopupCatalog.UNLOCKED_PACK_OK),
			pButtonRightString: LanguageManager.String_TryGetValue(PopupCatalog.UNLOCKED_PACK_CLOSE),
			pShownSFX: null,
			pShownCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: delegate(Popup popup) {
				// The pack is set before the state change so gameplay starts on the frenzy pack.
				Managers.Game.currentShiftPack = Managers.Game.frenzyPack;
				Managers.Game.SetState(GameState.GAMEPLAY);
			}, 
			pCloseCallback: null
		);
	}
	
	/// <summary>
	/// Offers a retry after a failed Facebook connection. Nothing is shown while the current shift
	/// is in its placement phase; otherwise Retry runs the caller's pRetryCallback and Cancel has
	/// no action.
	/// </summary>
	public static void Popup_Facebook_CantConnect_Retry(Action<Popup> pRetryCallback) {
		if(Managers.Game.currentShift != null && Managers.Game.currentShift.gameplayState == GameplayState.PLACEMENT) {
			return;
		}
		
		// The title is a literal rather than a localization key, and the icon is loaded from
		// Resources by path; if nothing loads there, the icon argument is null.
		PopupManager.PopUp_Show_Generic(
			pTitle: "Facebook", 
			pIconPrefab: Resources.Load("Common/Icons/ui_popup_icon_quit") as GameObject, 
			pIconScale: Vector3.one*.8f, 
			pIconOffset: Vector3.up,
			pMessage: LanguageManager.String_TryGetValue("Facebook.CantConnect"),
			pButtonLeftString: LanguageManager.String_TryGetValue("Button.Retry"),
			pButtonRightString: LanguageManager.String_TryGetValue("Button.Cancel"),
			pShownSFX: null,
			pShownCallback: delegate(Popup popup) {
				GenericPopup p = popup as GenericPopup;
				LanguageManager.FontTemplate_Set("Facebook.CantConnect", ref p.messageLabel, p.messageLabel.transform.localPosition);
				
				DeviceManager.Android_Buttons_Save();
				// Here the third hardware slot maps to the right (cancel) button, while the first
				// maps to retry.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.RightButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: pRetryCallback,
			pCloseCallback: null
		);
	}
	
	// to be used ONLY when retry is not needed/relevant
	public static void Popup_Facebook_CantConnect() {
		// Same placement-phase suppression as the retry variant, with a single OK button.
		if(Managers.Game.currentShift != null && Managers.Game.currentShift.gameplayState == GameplayState.PLACEMENT) {
			return;
		}
		
		PopupManager.PopUp_Show_Generic(
			pTitle: "Facebook", 
			pIconPrefab: Resources.Load("Common/Icons/ui_popup_icon_quit") as GameObject, 
			pIconScale: Vector3.one*.8f, 
			pIconOffset: Vector3.up,
			pMessage: LanguageManager.String_TryGetValue("Facebook.CantConnect"),
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pButtonRightString: String.Empty,
			pShownSFX: null,
			pShownCallback: delegate(Popup popup) {
				GenericPopup p = popup as GenericPopup;
				LanguageManager.FontTemplate_Set("Facebook.CantConnect", ref p.messageLabel, p.messageLabel.transform.localPosition);
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.RightButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null, 
			pCloseCallback: null
		);
	}
	
	/// <summary>
	/// Asks the player to confirm logging out; OK runs the caller's pOkCallback and Cancel has no
	/// callback.
	/// </summary>
	public static void Popup_Facebook_Logout(Action<Popup> pOkCallback) {
		PopupManager.PopUp_Show_Generic(
			pTitle: LanguageManager.String_TryGetValue("Facebook.Logout.Title"), 
			pIconPrefab: FrenzyMode.inst.resources.facebookIconPrefab, 
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pMessage: LanguageManager.String_TryGetValue("Facebook.Logout.Message"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pButtonRightString: LanguageManager.String_TryGetValue("Button.Cancel"),
			pShownSFX: null,
			pShownCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Save();
				// First hardware slot confirms, third cancels.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.RightButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: pOkCallback, 
			pCloseCallback: null
		);
	}
	
	/// <summary>
	/// Purchase-complete popup for coins. The added amount goes into the template's {0} slot with
	/// N0 formatting between bracketed tags, e.g. 5000 shows as 5,000 under an English culture.
	/// </summary>
	public static void Popup_Upsell_Coins (int pAddedCoins) {
		string coinMessage = LanguageManager.String_TryGetValue("Upsell.PurchasedCoins");
		coinMessage = string.Format(coinMessage, "[#FFDE59]" + pAddedCoins.ToString("N0") + "[#FFFFFF]");
		
		PopupManager.Popup_Show_Coin(
			pTitleString: LanguageManager.String_TryGetValue("Upsell.PurchaseComplete"), 
			pDescriptionString: coinMessage,
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: Settings.Gui.coinsIconPrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				// Cast with as to reach the message label for the font template.
				CoinPopup p = popup as CoinPopup;
				LanguageManager.FontTemplate_Set("Upsell.PurchasedCoins", ref p.messageLabel, p.messageLabel.transform.localPosition);
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Purchase-complete popup for the coin doubler; the message is used as-is and the icon is
	/// shifted up by half a unit.
	/// </summary>
	public static void Popup_Upsell_Doubler () {
		PopupManager.Popup_Show_Coin(
			pTitleString: LanguageManager.String_TryGetValue("Upsell.PurchaseComplete"),
			pDescriptionString:LanguageManager.String_TryGetValue("Upsell.PurchasedDoubler"),
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: FrenzyMode.inst.resources.coinsIconPrefab,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.up*.5f,
			pShownCallback: delegate(Popup popup) {
				CoinPopup p = popup as CoinPopup;
				LanguageManager.FontTemplate_Set("Upsell.PurchasedDoubler", ref p.messageLabel, p.messageLabel.transform.localPosition);
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}
	
	/// <summary>
	/// Spread-the-word reward: same formatting as the coin purchase popup, but with no title and no
	/// icon.
	/// </summary>
	public static void Popup_Upsell_SpreadWord (int pAddedCoins) {
		string coinMessage = LanguageManager.String_TryGetValue("Upsell.SpreadWord");
		coinMessage = string.Format(coinMessage, "[#FFDE59]" + pAddedCoins.ToString("N0") + "[#FFFFFF]");
		
		PopupManager.Popup_Show_Coin(
			pTitleString: String.Empty, 
			pDescriptionString: coinMessage,
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pIcon: null,
			pIconScale: Vector3.one, 
			pIconOffset: Vector3.zero,
			pShownCallback: delegate(Popup popup) {
				CoinPopup p = popup as CoinPopup;
				LanguageManager.FontTemplate_Set("Upsell.SpreadWord", ref p.messageLabel, p.messageLabel.transform.localPosition);
				
				DeviceManager.Android_Buttons_Save();
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(popup.LeftButton), null, new DeviceManager.AndroidButtonEvent(popup.LeftButton));
			},
			pHiddenCallback: delegate(Popup popup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null
		);
	}

	#endregion
	
	#region Non-Title Bar Popups
	/// <summary>
	/// Purchase error popup with a failure sound. One build target skips it entirely, returning
	/// before any resource is loaded.
	/// </summary>
	public static void Popup_Error_Purchase() {
		// NO OP - Amazon hides all added revenue and coins until we update our flow
		if(BuildSettings.BuildTarget == HVBuildTarget.Amazon)
			return;
			
		// Resources.Load gives null for a missing clip and casting null to AudioClip succeeds, so
		// a missing sound passes null; a different asset type at that path would make the cast
		// throw.
		AudioClip quitSound = (AudioClip) Resources.Load("Gameplay/SFX/sfx_level_fail");
		string title = "Popup.Error.Purchase.Title";
		string message = "Popup.Error.Purchase.Message";
				
		// Show popup
		PopupManager.PopUp_Show_Generic(
			pTitle: LanguageManager.String_TryGetValue(title), 
			pIconPrefab: Resources.Load("Common/Icons/ui_popup_icon_quit") as GameObject, 
			pIconScale: new Vector3(1.1f, 1.1f, .8f), 
			pIconOffset: new Vector3(0f, 1f, 0f),
			pMessage: LanguageManager.String_TryGetValue(message), 
			pButtonLeftString: LanguageManager.String_TryGetValue("Popup.Error.Purchase.Button.Okay"),
			pButtonRightString: String.Empty,
			pShownSFX: quitSound,
			pShownCallback: delegate(Popup pPopup) {
				pPopup.data = "Error Pop-Up"; // Intentional - used for logging when back btn pushed
				
				DeviceManager.Android_Buttons_Save();
				// Only the first hardware slot is bound, and it simply hides the popup; the other
				// two slots are set to null.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(delegate() {
					pPopup.Hide();
				}), null, null);
			},
			pHiddenCallback: delegate(Popup pPopup) {
				DeviceManager.Android_Buttons_Restore();
			},
			pOkayCallback: null, 
			pCloseCallback: null
		);
	}
	
	/// <summary>
	/// Login error with a single button; it passes only text and icon arguments, leaving
	/// hardware-button handling and callbacks to PopUp_Show_Generic's defaults for the omitted
	/// parameters.
	/// </summary>
	public static void Popup_GameCenter_LoginError() {
		PopupManager.PopUp_Show_Generic(
			pTitle: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Title"), 
			pIconPrefab: Resources.Load("Common/Icons/ui_popup_icon_quit") as GameObject, 
			pIconScale: Vector3.one*.6f, 
			pIconOffset: Vector3.zero,
			pMessage: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Description"),  
			pButtonLeftString: LanguageManager.String_TryGetValue("GameCenter.PopUp.Disabled.Button"),
			pButtonRightString: String.Empty);
	}
	
	/// <summary>
	/// Quit confirmation. Both yes routes, the left button and the first hardware slot, assign
	/// __closed before the popup goes away, so the fade to black starts only after closing and sets
	/// Managers.triggerShutDown when it completes.
	/// </summary>
	public static void Popup_Quit () {
		string title = "Popup.Quit.Title";
		string message = "Popup.Quit.Message";
				
		// Show popup
		PopupManager.PopUp_Show_Generic(
			pTitle: LanguageManager.String_TryGetValue(title), 
			pIconPrefab: Resources.Load("Common/Icons/ui_popup_icon_quit") as GameObject, 
			pIconScale: Vector3.one*1f, 
			pIconOffset: Vector3.zero,
			pMessage: LanguageManager.String_TryGetValue(message), 
			pButtonLeftString: LanguageManager.String_TryGetValue("Popup.Quit.Button.Yes"),
			pButtonRightString: LanguageManager.String_TryGetValue("Popup.Quit.Button.No"),
			pShownSFX: null,
			pShownCallback: delegate(Popup pPopup) {
				pPopup.data = "Quit Pop-Up"; // Intentional - used for logging when back btn pushed
				
				DeviceManager.Android_Buttons_Save();
				// The first hardware slot runs the yes path itself instead of pressing the button.
				DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(delegate() {
					// add callback so view FadesToBlack perfectly. Just like when shutting down from Settings
					pPopup.__closed = new Action<Popup>(pPopupClosed => {				
						// The shutdown flag is set only in the fade's completion callback, after
						// the screen is black.
						Managers.Gui.FadeToBlack(new EZAnimation.CompletionDelegate(delegate(EZAnimation anim) {
							 Managers.triggerShutDown = true;		
						}));
					});
					
					// Hide comes after __closed is assigned, so the closing popup already has the
					// fade handler.
					pPopup.Hide();
				}), null, new DeviceManager.AndroidButtonEvent(delegate() 
				{
					// The third slot is the no path: hide, then put back the bindings saved above.
					pPopup.Hide();
					DeviceManager.Android_Buttons_Restore();
				}));
			},
			pOkayCallback: delegate(Popup pPopup) {
				// add callback so view FadesToBlack perfectly. Just like when shutting down from Settings
				pPopup.__closed = new Action<Popup>(pPopupClosed => {				
					// The okay button sets the same deferred fade-and-shutdown handler as the
					// first hardware slot.
					Managers.Gui.FadeToBlack(new EZAnimation.CompletionDelegate(delegate(EZAnimation anim) {
						 Managers.triggerShutDown = true;
					}));
				});
			}, pCloseCallback: delegate(Popup pPopup) {
				// With no hidden callback passed, the no button restores the saved bindings
				// itself.
				DeviceManager.Android_Buttons_Restore();
			}
		);
	}
	#endregion
}
