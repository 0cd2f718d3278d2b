/*
 * Static queue that shows one popup at a time. Each request builds a PopupData and enqueues it.
 * The head of the queue is the popup on screen, and it stays there until the popup reports back
 * through dequeuedCallback; OnPopupDequeued then removes it and shows the next one. A dimming
 * overlay fades in when a popup enters an empty queue and fades out when the queue drains, right
 * after an optional one-shot empty-queue callback runs. Popup instances are created from Resources
 * on first use and cached per type, so later requests reuse one object. A separate loading panel
 * is shown and hidden outside the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupManager 
{
	/// <summary>
	/// Within this class it is only written by Event_App_Suspend, which sets it back to false.
	/// </summary>
	public static bool							popupIAPPackSelectShown = false;
	static readonly Color						POPUP_OVERLAY_COLOR = new Color(0.0f, 0.0f, 0.0f, 0.8f);	
	static Queue<PopupData>						queuedPopupData = new Queue<PopupData>();
	const float									POPUP_OVERLAY_DURATION = 0.5f;
	static GenericPopup							genericPopup = null;
	static RewardPopup							rewardPopup = null;
	static IAPPopup								iapPopup = null;
	static CoinPopup							coinPopup = null;
	static TutorialPopup						tutorialPopup = null;
	static IAPPopup								adFreePopup = null;
	static IAPPopup								adFreeSeedyPopup = null;
	static UIPanel								loadingPopup = null;
	/// <summary>
	/// Holds at most one pending callback. SetQueueEmptyCallback replaces any earlier one, and it
	/// is set to null after running so it fires once.
	/// </summary>
	static Action								EventQueueIsEmpty;
	
	//-------------------------------------------------------------
	static void QueuePopup(PopupData popupData)
	//-------------------------------------------------------------
	{
		queuedPopupData.Enqueue(popupData);
		// A count of 1 right after Enqueue means the queue was empty and nothing is on screen, so
		// this popup shows at once; otherwise it waits until the ones ahead of it are dequeued.
		if(queuedPopupData.Count == 1)
		{
			Managers.Gui.StartCoroutine(Managers.Gui.ShowPopupOverlay(POPUP_OVERLAY_DURATION, POPUP_OVERLAY_COLOR));
			ShowPopup(queuedPopupData.Peek());
		}
	}
	
	static void OnPopupDequeued(Popup popup)
	{
		// Removes the head, which is the popup that just finished, so Peek then returns the next
		// request.
		queuedPopupData.Dequeue();
		if(queuedPopupData.Count > 0)
		{
			ShowPopup(queuedPopupData.Peek());
		}
		else
		{
			if(EventQueueIsEmpty != null)
			{
				// Runs before the overlay starts fading, and is cleared so a later drain does not
				// call it again.
				EventQueueIsEmpty();
				EventQueueIsEmpty = null;
			}
			Managers.Gui.StartCoroutine(Managers.Gui.HidePopupOverlay(POPUP_OVERLAY_DURATION));
		}
	}
	
	//-------------------------------------------------------------
	static void ShowPopup(PopupData popupData)
	//-------------------------------------------------------------
	{
		Popup popup = GetAppropriatePopup(popupData);
		// Overwrites any dequeuedCallback the caller set, so every shown popup reports back to the
		// queue.
		popupData.dequeuedCallback = OnPopupDequeued;
		popup.SetPopupData(popupData);
		popup.Show();
	}
		
	//-------------------------------------------------------------
	static Popup GetAppropriatePopup(PopupData popupData)
	//-------------------------------------------------------------
	{
		GameObject go = null;
		Popup returnPopup = null;
		// Each case instantiates its prefab once and caches the component in the matching static
		// field. AdFree and AdFreeSeedy use separate prefabs but both take an IAPPopup component.
		// An unsupported type only logs and leaves the result null.
		switch(popupData.popupType)
		{
		case PopupType.Generic:
			if(genericPopup == null)
			{
				go = GameObject.Instantiate(Resources.Load("Common/Prefabs/ui_popup_generic")) as GameObject;
				genericPopup = go.GetComponent<GenericPopup>();
			}
			returnPopup = genericPopup;
			break;
		case PopupType.IAP:
			if(iapPopup == null)
			{
				go = GameObject.Instantiate(Resources.Load("Common/Prefabs/ui_popup_iap")) as GameObject;
				iapPopup = go.GetComponent<IAPPopup>();
			}
			returnPopup = iapPopup;
			break;
		case PopupType.Reward:
			if(rewardPopup == null)
			{
				go = GameObject.Instantiate(Resources.Load("Common/Prefabs/ui_popup_reward")) as GameObject;
				rewardPopup = go.GetComponent<RewardPopup>();
			}
			returnPopup = rewardPopup;
			break;
		case PopupType.Coin:
			if(coinPopup == null)
			{
				go = GameObject.Instantiate(Resources.Load("Common/Prefabs/ui_popup_coin")) as GameObject;
				coinPopup = go.GetComponent<CoinPopup>();
			}
			returnPopup = coinPopup;
			break;
		case PopupType.Tutorial:
			if ( tutorialPopup == null )
			{
				go = GameObject.Instantiate(Resources.Load("Common/Prefabs/ui_popup_tutorial")) as GameObject;
				tutorialPopup = go.GetComponent<TutorialPopup>();
			}
			returnPopup = tutorialPopup;
			break;
		case PopupType.AdFree:
			if ( adFreePopup == null )
			{
				go = GameObject.Instantiate(Resources.Load("Common/Prefabs/ui_popup_adunlock")) as GameObject;
				adFreePopup = go.GetComponent<IAPPopup>();
			}
			returnPopup = adFreePopup;
			break;
		case PopupType.AdFreeSeedy:
			if ( adFreeSeedyPopup == null )
			{
				go = GameObject.Instantiate(Resources.Load("Common/Prefabs/ui_popup_adunlock_seedy")) as GameObject;
				adFreeSeedyPopup = go.GetComponent<IAPPopup>();
			}
			returnPopup = adFreeSeedyPopup;
			break;
		default:
			Debug.Log ( "Unsupported popup type: " + popupData.popupType );
			break;
		}
		
		// go is only set when a prefab was instantiated during this call, so the z of -20 is
		// applied once, on creation, and never again for reused popups.
		if(go != null)
		{
			Vector3 pos = go.transform.position;
			pos.z = -20;
			go.transform.position = pos;
		}

		return returnPopup;
	}
	
	//-------------------------------------------------------------
	public static void PopUp_Show_Reward(	RewardType pRewardType, 
											string pStarCount, 
											string pTitleString, 
											GameObject pIconPrefab, 
											Vector3 pIconScale,
											string pMessageString, 
											string pButtonRightString, 
											string pButtonLeftString,
											Action<Popup> pShownCallback,
											Action<Popup> pHiddenCallback,
											Action<Popup> pCloseCallback, 
											Action<Popup> pOkayCallback )
	//-------------------------------------------------------------
	{
		PopupData	data = new PopupData();
		data.popupType = PopupType.Reward;
		data.rewardType = pRewardType;
		// The star count string is stored in additionalData.
		data.additionalData = pStarCount;
		data.title = pTitleString;
		data.graphic = pIconPrefab;
		data.graphicScale = pIconScale;
		data.message = pMessageString;
		data.leftButtonText = pButtonLeftString;
		data.rightButtonText = pButtonRightString;
		data.openedCallback = pShownCallback;
		data.closedCallback = pHiddenCallback;
		// The okay callback goes to the left button and the close callback to the right button,
		// matching the left and right texts above; PopUp_Show_Generic uses the same mapping.
		data.leftButtonCallback = pOkayCallback;
		data.rightButtonCallback = pCloseCallback;
		QueuePopup(data);
	}
	
	//-------------------------------------------------------------
	public static void PopUp_Show_Generic(	string pTitle,  
											GameObject pIconPrefab,
											Vector3 pIconScale,
											Vector3 pIconOffset,
											string pMessage, 
											string pButtonRightString, 
											string pButtonLeftString,
											AudioClip pShownSFX = null,
											Action<Popup> pShownCallback = null,
											Action<Popup> pHiddenCallback = null,
											Action<Popup> pCloseCallback = null, 
											Action<Popup> pOkayCallback = null )
	//-------------------------------------------------------------
	{
		QueuePopup(new PopupData{popupType=PopupType.Generic, audioClip = pShownSFX, 
									   title=pTitle, graphic=pIconPrefab, graphicScale=pIconScale, graphicOffset=pIconOffset, 
									   message=pMessage,
									   leftButtonText = pButtonLeftString, rightButtonText = pButtonRightString, 						   
									   openedCallback=pShownCallback, closedCallback=pHiddenCallback, 
									   leftButtonCallback=pOkayCallback, rightButtonCallback=pCloseCallback});
	}
	
	//-------------------------------------------------------------
	public static void Popup_Show_IAP_Special(string pTitle,
											  string pMessage, 
											  string pButtonLeftTitle, 
											  string pButtonRightTitle,
											  Action<Popup> pShownCallback,
											  Action<Popup> pHiddenCallback,
											  Action<Popup> pLeftButtonCallback, 
											  Action<Popup> pRightButtonCallback,
											  PopupType pStyle )
	//-------------------------------------------------------------
	{
		// pStyle selects which cached popup GetAppropriatePopup returns, so the same data can be
		// shown with the IAP, AdFree or AdFreeSeedy prefab.
		QueuePopup(new PopupData{popupType=pStyle, title = pTitle, message = pMessage, 
										   leftButtonText = pButtonLeftTitle, rightButtonText = pButtonRightTitle, 
									       openedCallback = pShownCallback, closedCallback = pHiddenCallback, 
										   leftButtonCallback=pLeftButtonCallback, rightButtonCallback=pRightButtonCallback});
	}

	//-------------------------------------------------------------
	public static void Popup_Show_IAP(string pTitle, 
									  string pMessage, 
									  string pButtonLeftTitle, 
									  string pButtonRightTitle,
									  Action<Popup> pShownCallback,
									  Action<Popup> pHiddenCallback,
									  Action<Popup> pLeftButtonCallback, 
									  Action<Popup> pRightButtonCallback )
	//-------------------------------------------------------------
	{
		Popup_Show_IAP_Special(pTitle, pMessage, pButtonLeftTitle, pButtonRightTitle, pShownCallback, pHiddenCallback, 
							   pLeftButtonCallback, pRightButtonCallback, PopupType.IAP);
	}

	//-------------------------------------------------------------
	public static void Popup_Show_Coin(string pTitleString, 
									   string pDescriptionString, 
									   string pButtonLeftString,
									   GameObject pIcon,
									   Vector3 pIconScale,
									   Vector3 pIconOffset,
									   Action<Popup> pShownCallback, 
									   Action<Popup> pHiddenCallback, 
									   Action<Popup> pOkayCallback )
	//-------------------------------------------------------------
	{
		// Only the left button gets text and a callback; the right-button fields keep their
		// default values.
		QueuePopup(new PopupData{popupType=PopupType.Coin, 
											title=pTitleString, message=pDescriptionString, leftButtonText=pButtonLeftString, 
											graphic=pIcon, graphicScale=pIconScale, graphicOffset=pIconOffset,
											openedCallback = pShownCallback, closedCallback = pHiddenCallback, leftButtonCallback=pOkayCallback});
	}
	
	//-------------------------------------------------------------
	public static void Popup_Show_Tutorial(string pTitleString, 
									   string pButtonLeftString,
									   GameObject pIcon,
									   Vector3 pIconScale,
									   Vector3 pIconOffset,
									   Action<Popup> pShownCallback, 
									   Action<Popup> pHiddenCallback, 
									   Action<Popup> pOkayCallback )
	//-------------------------------------------------------------
	{
		QueuePopup(new PopupData{popupType=PopupType.Tutorial, 
											title=pTitleString, leftButtonText=pButtonLeftString, 
											graphic=pIcon, graphicScale=pIconScale, graphicOffset=pIconOffset,
											openedCallback = pShownCallback, closedCallback = pHiddenCallback, leftButtonCallback=pOkayCallback});
	}

	//-------------------------------------------------------------
	public static void SetQueueEmptyCallback(Action queueEmptyCallback)
	//-------------------------------------------------------------
	{
		// A null callback is ignored and leaves any pending one in place. If the queue is already
		// empty, the callback runs at once instead of waiting for a drain.
		if(queueEmptyCallback != null)
		{
			EventQueueIsEmpty = queueEmptyCallback;
			if(queuedPopupData.Count == 0)
			{
				EventQueueIsEmpty();
				EventQueueIsEmpty = null;
			}
		}
	}

	//-------------------------------------------------------------
	public static void ClearPopupQueue()
	//-------------------------------------------------------------
	{
		// The first entry is the popup on screen: it stays, so that closing it still dequeues it.
		PopupData shown = queuedPopupData.Count > 0 ? queuedPopupData.Peek() : null;
		queuedPopupData.Clear();
		if(shown != null)
		{
			queuedPopupData.Enqueue(shown);
		}
	}

	//-------------------------------------------------------------
	public static void Popup_Show_Loading(Action pCallback)
	//-------------------------------------------------------------
	{
	  // Input is switched off while loading shows, and Popup_Hide_Loading does not switch it back
	  // on.
	  Managers.Game.inputActive = false;
		Vector3 screen = Camera.main.ViewportToWorldPoint(new Vector3( 0.5f, 0.5f, 0.0f));
		screen.z = -24.5f;
		if ( loadingPopup == null )
		{
			GameObject instance = GameObject.Instantiate(Settings.Gui.loadingPanelPrefab, screen, Quaternion.identity) as GameObject;
			// The panel is created once and kept across scene loads, so later calls only
			// reactivate it.
			GameObject.DontDestroyOnLoad(instance);
			loadingPopup = instance.GetComponent<UIPanel>();
		}

		loadingPopup.gameObject.SetActive(true);
		// The delegate is registered before BringIn so it is in place when the bring-in transition
		// reports; a null pCallback is skipped.
		loadingPopup.AddTempTransitionDelegate( delegate(UIPanelBase panel, EZTransition transition)
		{
			if ( pCallback != null )
			{
				pCallback();
			}
		});
		loadingPopup.BringIn();
	}

	//-------------------------------------------------------------
	public static void Popup_Hide_Loading()
	//-------------------------------------------------------------
	{
		if ( loadingPopup != null )
		{
			// The panel is deactivated from the dismiss transition's delegate, so the object stays
			// active while Dismiss plays.
			loadingPopup.AddTempTransitionDelegate( delegate(UIPanelBase panel, EZTransition transition)
			{
				loadingPopup.gameObject.SetActive(false);
			});
			loadingPopup.Dismiss();
		}
	}

	//-------------------------------------------------------------
	
	public static int GetPopupQueueLength()
	{
		// Counts the popup currently on screen as well as the ones waiting behind it.
		return queuedPopupData.Count;
	}

	//-------------------------------------------------------------
	// EVENT:    App suspended
	
	public static void Event_App_Suspend()
	{
		popupIAPPackSelectShown = false;
	}

	//-------------------------------------------------------------
}
