using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupManager 
{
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
	static Action								EventQueueIsEmpty;
	
	//-------------------------------------------------------------
	static void QueuePopup(PopupData popupData)
	//-------------------------------------------------------------
	{
		queuedPopupData.Enqueue(popupData);
		if(queuedPopupData.Count == 1)
		{
			Managers.Gui.StartCoroutine(Managers.Gui.ShowPopupOverlay(POPUP_OVERLAY_DURATION, POPUP_OVERLAY_COLOR));
			ShowPopup(queuedPopupData.Peek());
		}
	}
	
	static void OnPopupDequeued(Popup popup)
	{
		queuedPopupData.Dequeue();
		if(queuedPopupData.Count > 0)
		{
			ShowPopup(queuedPopupData.Peek());
		}
		else
		{
			if(EventQueueIsEmpty != null)
			{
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
											string pRewardValue, 
											string pTitle, 
											GameObject pIcon, 
											Vector3 pIconScale,
											string pMessage, 
											string pRightButtonText, 
											string pLeftButtonText,
											Action<Popup> pOpenedCallback,
											Action<Popup> pClosedCallback,
											Action<Popup> pRightButtonCallback, 
											Action<Popup> pLeftButtonCallback )
	//-------------------------------------------------------------
	{
		PopupData	data = new PopupData();
		data.popupType = PopupType.Reward;
		data.rewardType = pRewardType;
		data.additionalData = pRewardValue;
		data.title = pTitle;
		data.graphic = pIcon;
		data.graphicScale = pIconScale;
		data.message = pMessage;
		data.leftButtonText = pLeftButtonText;
		data.rightButtonText = pRightButtonText;
		data.openedCallback = pOpenedCallback;
		data.closedCallback = pClosedCallback;
		data.leftButtonCallback = pLeftButtonCallback;
		data.rightButtonCallback = pRightButtonCallback;
		QueuePopup(data);
	}
	
	//-------------------------------------------------------------
	public static void PopUp_Show_Generic(	string pTitle,  
											GameObject pIcon,
											Vector3 pIconScale,
											Vector3 pIconOffset,
											string pMessage, 
											string pRightButtonText, 
											string pLeftButtonText,
											AudioClip pAudio,
											Action<Popup> pOpenedCallback,
											Action<Popup> pClosedCallback,
											Action<Popup> pRightButtonCallback, 
											Action<Popup> pLeftButtonCallback )
	//-------------------------------------------------------------
	{
		QueuePopup(new PopupData{popupType=PopupType.Generic, audioClip = pAudio, 
									   title=pTitle, graphic=pIcon, graphicScale=pIconScale, graphicOffset=pIconOffset, 
									   message=pMessage,
									   leftButtonText = pLeftButtonText, rightButtonText = pRightButtonText, 						   
									   openedCallback=pOpenedCallback, closedCallback=pClosedCallback, 
									   leftButtonCallback=pLeftButtonCallback, rightButtonCallback=pRightButtonCallback});
	}
	
	//-------------------------------------------------------------
	public static void Popup_Show_IAP_Special(string pTitle,
											  string pMessage, 
											  string pLeftButtonText, 
											  string pRightButtonText,
											  Action<Popup> pOpenedCallback,
											  Action<Popup> pClosedCallback,
											  Action<Popup> pLeftButtonCallback, 
											  Action<Popup> pRightButtonCallback,
											  PopupType type )
	//-------------------------------------------------------------
	{
		QueuePopup(new PopupData{popupType=type, title = pTitle, message = pMessage, 
										   leftButtonText = pLeftButtonText, rightButtonText = pRightButtonText, 
									       openedCallback = pOpenedCallback, closedCallback = pClosedCallback, 
										   leftButtonCallback=pLeftButtonCallback, rightButtonCallback=pRightButtonCallback});
	}

	//-------------------------------------------------------------
	public static void Popup_Show_IAP(string pTitle, 
									  string pMessage, 
									  string pLeftButtonText, 
									  string pRightButtonText,
									  Action<Popup> pOpenedCallback,
									  Action<Popup> pClosedCallback,
									  Action<Popup> pLeftButtonCallback, 
									  Action<Popup> pRightButtonCallback )
	//-------------------------------------------------------------
	{
		Popup_Show_IAP_Special(pTitle, pMessage, pLeftButtonText, pRightButtonText, pOpenedCallback, pClosedCallback, 
							   pLeftButtonCallback, pRightButtonCallback, PopupType.IAP);
	}

	//-------------------------------------------------------------
	public static void Popup_Show_Coin(string pTitle, 
									   string pMessage, 
									   string pButtonText,
									   GameObject pIcon,
									   Vector3 pIconScale,
									   Vector3 pIconOffset,
									   Action<Popup> pOpenedCallback, 
									   Action<Popup> pClosedCallback, 
									   Action<Popup> pButtonCallback )
	//-------------------------------------------------------------
	{
		QueuePopup(new PopupData{popupType=PopupType.Coin, 
											title=pTitle, message=pMessage, leftButtonText=pButtonText, 
											graphic=pIcon, graphicScale=pIconScale, graphicOffset=pIconOffset,
											openedCallback = pOpenedCallback, closedCallback = pClosedCallback, leftButtonCallback=pButtonCallback});
	}
	
	//-------------------------------------------------------------
	public static void Popup_Show_Tutorial(string pTitle, 
									   string pButtonText,
									   GameObject pIcon,
									   Vector3 pIconScale,
									   Vector3 pIconOffset,
									   Action<Popup> pOpenedCallback, 
									   Action<Popup> pClosedCallback, 
									   Action<Popup> pButtonCallback )
	//-------------------------------------------------------------
	{
		QueuePopup(new PopupData{popupType=PopupType.Tutorial, 
											title=pTitle, leftButtonText=pButtonText, 
											graphic=pIcon, graphicScale=pIconScale, graphicOffset=pIconOffset,
											openedCallback = pOpenedCallback, closedCallback = pClosedCallback, leftButtonCallback=pButtonCallback});
	}

	//-------------------------------------------------------------
	public static void SetQueueEmptyCallback(Action queueEmptyCallback)
	//-------------------------------------------------------------
	{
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
		queuedPopupData.Clear();
	}

	//-------------------------------------------------------------
	public static void Popup_Show_Loading(Action pCallback)
	//-------------------------------------------------------------
	{
	  Managers.Game.inputActive = false;
		Vector3 screen = Camera.main.ViewportToWorldPoint(new Vector3( 0.5f, 0.5f, 0.0f));
		screen.z = -24.5f;
		if ( loadingPopup == null )
		{
			GameObject instance = GameObject.Instantiate(Settings.Gui.loadingPanelPrefab, screen, Quaternion.identity) as GameObject;
			GameObject.DontDestroyOnLoad(instance);
			loadingPopup = instance.GetComponent<UIPanel>();
		}

		loadingPopup.gameObject.SetActive(true);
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
