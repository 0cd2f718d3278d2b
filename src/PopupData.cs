/*
 * Everything one queued popup shows and calls back: its type, texts, icon, sound and callbacks.
 * PopupManager fills it and queues it; the popup reads it when it is shown.
 */
using System;
using UnityEngine;

public class PopupData
{
	public PopupType popupType;
	public RewardType rewardType;
	public string title;
	public string message;
	public string leftButtonText;
	public string rightButtonText;
	/// <summary>
	/// The reward value shown in a reward popup's banner.
	/// </summary>
	public string additionalData;
	public GameObject graphic;
	public Vector3 graphicScale;
	public Vector3 graphicOffset;
	public AudioClip audioClip;
	public Action<Popup> openedCallback;
	public Action<Popup> closedCallback;
	public Action<Popup> leftButtonCallback;
	public Action<Popup> rightButtonCallback;
	public Action<Popup> dequeuedCallback;

	public PopupData() {}
}
