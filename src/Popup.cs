/*
 * Base behaviour for popups described by a PopupData, which SetPopupData must supply before Show
 * reads it. Show copies the callbacks and button texts from that data, lays out one or two
 * buttons, blocks game input and brings the panel in, restoring input when that transition
 * finishes. A button tap runs its callback and then Hide, whose dismiss-transition delegate clears
 * the callbacks and label cache, fires the closed and dequeued callbacks, and deactivates the
 * object. The object persists across scene loads.
 */
using UnityEngine;
using System;

public class Popup : MonoBehaviour
{
	public const string DEFAULT_AUDIO = "sfx_popup_appear";
	public UIButton leftButton, rightButton;
	public UIPanel panel;
	
	[HideInInspector]
	public object data;
	/// <summary>
	/// Refilled from popupData on every Show; the dismiss delegate in Hide clears them so a later
	/// popup cannot trigger stale handlers.
	/// </summary>
	public Action<Popup> __opened, __closed;
	protected Action<Popup> __left, __right;
	
	protected GameObject icon;
	
	/// <summary>
	/// A value of -1 means the designed x has not been recorded yet; the first Show stores it so
	/// later Shows can undo centering.
	/// </summary>
	private float leftButtonX = -1f, rightButtonX = -1f;
	
	protected PopupData popupData;
	
	/// <summary>
	/// Lazily filled by ReplaceText and reset when a hide completes, so the next showing scans the
	/// labels again.
	/// </summary>
	private SpriteText[] popupLabels;
	private LanguageLocaliseSpriteText[] localizedLabels;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	protected virtual void Start()
	{		
		if (leftButton != null)
		{
			leftButton.SetInputDelegate(LeftButtonDelegate);
		}
		if (rightButton != null)
		{
			rightButton.SetInputDelegate(RightButtonDelegate);
		}
		
		transform.localScale = Vector3.zero;
	}

	private void LeftButtonDelegate(ref POINTER_INFO ptr)
    {	
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			Managers.Gui.PlayForwardButtonPress();			
			LeftButton();
        }
    }

	private void RightButtonDelegate(ref POINTER_INFO ptr)
    {	
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {			
			Managers.Gui.PlayForwardButtonPress();
			RightButton();
        }
    }

	/// <summary>
	/// Writes to every SpriteText under the component, inactive ones included, so shadow copies
	/// stay in step; a null component is ignored.
	/// </summary>
	protected void SetText(Component comp, string text)
	{
		if (comp != null)
		{
			SpriteText[] labels = comp.GetComponentsInChildren<SpriteText>(true);
			for (int i = 0; i < labels.Length; i ++)
			{
				labels[i].Text = text;
			}
		}
	}

	public virtual void Show()
	{
		Managers.Game.inputActive = false;
	
		__opened = popupData.openedCallback;
		__closed = popupData.closedCallback;
		__left = popupData.leftButtonCallback;
		__right = popupData.rightButtonCallback;
	
		SetText(rightButton, popupData.rightButtonText);
		SetText(leftButton, popupData.leftButtonText);
		
		if (leftButton != null && leftButtonX == -1)
		{
			leftButtonX = leftButton.transform.localPosition.x;
		}
		if (rightButton != null && rightButtonX == -1)
		{
			rightButtonX = rightButton.transform.localPosition.x;
		}
		
		bool showRight = true;
		bool showLeft = true;
		
		// Restore the recorded x before deciding on centering, otherwise a button centered during
		// an earlier showing would stay centered.
		if (leftButton != null)
		{
			Vector3 a = leftButton.transform.localPosition;
			a.x = leftButtonX;
			leftButton.transform.localPosition = a;
		}
		if (rightButton != null)
		{
			Vector3 a = rightButton.transform.localPosition;
			a.x = rightButtonX;
			rightButton.transform.localPosition = a;
		}
		
		if (string.IsNullOrEmpty(popupData.rightButtonText))
		{
			if (rightButton != null)
				rightButton.gameObject.SetActive(false);
			showRight = false;
		}
		else
		{
			if (rightButton != null)
				rightButton.gameObject.SetActive(true);
		}

		if (string.IsNullOrEmpty(popupData.leftButtonText))
		{
			if (leftButton != null)
				leftButton.gameObject.SetActive(false);
			showLeft = false;
		}
		else
		{
			if (leftButton != null)
				leftButton.gameObject.SetActive(true);
		}

		// A lone button moves to x 0, for example right text "OK" with empty left text hides the
		// left button and centers the right one.
		if (showRight && !showLeft)
		{
			if (rightButton != null)
			{
				Vector3 a = rightButton.transform.localPosition;
				a.x = 0;
				rightButton.transform.localPosition = a;
			}
		}
		if (showLeft && !showRight)
		{
			if (leftButton != null)
			{
				Vector3 a = leftButton.transform.localPosition;
				a.x = 0;
				leftButton.transform.localPosition = a;
			}
		}
		
		transform.localScale = Vector3.zero;
		
		// The temporary delegate re-enables game input only once the bring-in transition
		// completes.
		panel.AddTempTransitionDelegate( delegate(UIPanelBase transitionedPanel, EZTransition transition) {
			
			// allow game input
			Managers.Game.inputActive = true;
			
			return;
		});
		
		panel.BringIn();
		
		// Runs immediately after BringIn starts, not after its transition ends.
		if (__opened != null)
		{
			__opened(this);
		}
	}
	
	public virtual void Hide()
	{
		// don't allow game input
		Managers.Game.inputActive = false;
		
		data = null;
		// When the object is inactive there is no dismiss, so none of the delegate's cleanup or
		// callbacks run.
		if (gameObject != null && gameObject.activeInHierarchy)
		{
			panel.AddTempTransitionDelegate( delegate(UIPanelBase transitionedPanel, EZTransition transition) {
				popupLabels = null;
				localizedLabels = null;
				
				__right = null;
				__left = null;
				__opened = null;
				if (__closed != null)
				{
					__closed(this);
					__closed = null;
				}
				
				// allow game input
				Managers.Game.inputActive = true;
				transform.localScale = Vector3.one;
				gameObject.SetActive(false);
				
				// The dequeued callback comes last, after the object is already deactivated.
				if (popupData.dequeuedCallback != null)
				{
					popupData.dequeuedCallback(this);
				}
				
				return;
			});		
			panel.Dismiss();
		}
	}
	
	/// <summary>
	/// The callback runs before Hide, while data is still set and the popup is still active.
	/// </summary>
	public void LeftButton()
	{
		if (__left != null)
		{
			__left(this);
		}
		Hide();
	}
	
	public void RightButton()
	{
		if (__right != null)
		{
			__right(this);
		}
		Hide();
	}
	
	public GameObject GetIcon()
	{
		return icon;
	}
	
	public void SetPopupData(PopupData newPopupData) { popupData = newPopupData; }
	public PopupData GetPopupData() { return popupData; }

	public void ReplaceText(string pToReplace, string pReplaceWith)
	{
		// Built once per showing from active children only; localized labels are initialized
		// before the first replacement. For example, "You got {0} coins" with ("{0}", "5") becomes
		// "You got 5 coins".
		if (popupLabels == null)
		{
			popupLabels = GetComponentsInChildren<SpriteText>();
			localizedLabels = GetComponentsInChildren<LanguageLocaliseSpriteText>();
			for (int i = 0; i < localizedLabels.Length; ++ i)
			{
				localizedLabels[i].Init();
			}
		}

		for (int i = 0; i < popupLabels.Length; ++ i)
		{
			string sTemp = popupLabels[i].Text;
			sTemp = sTemp.Replace(pToReplace, pReplaceWith);
			popupLabels[i].Text = sTemp;
		}
	}
}
