/*
 * Tracks device orientation and sends hardware key presses to callbacks. Update first dispatches
 * Escape, Menu and F2 to the back, menu and search callbacks. It then turns the screen to match a
 * portrait or upside-down device and notifies AdvertManager. Callbacks are set as a group, and
 * Save and Restore keep them on three parallel stacks, so a screen can install its own callbacks
 * and put the previous ones back.
 */
using System.Collections.Generic;
using UnityEngine;


public class DeviceManager
{
	public delegate void AndroidButtonEvent();

	public static DeviceOrientation orientation = DeviceOrientation.Unknown;
	public static bool androidButtonsLocked = false;

	static Stack<AndroidButtonEvent> savedBackCallbacks = new Stack<AndroidButtonEvent>();
	static Stack<AndroidButtonEvent> savedSearchCallbacks = new Stack<AndroidButtonEvent>();
	static Stack<AndroidButtonEvent> savedMenuCallbacks = new Stack<AndroidButtonEvent>();

	static AndroidButtonEvent __back;
	static AndroidButtonEvent __search;
	static AndroidButtonEvent __menu;

	/// <summary>
	/// Every screen orientation except PortraitUpsideDown maps to Portrait, landscape included.
	/// </summary>
	public static DeviceOrientation ScreenDirection
	{
		get
		{
			switch (Screen.orientation)
			{
			case ScreenOrientation.Portrait:
				return DeviceOrientation.Portrait;
			case ScreenOrientation.PortraitUpsideDown:
				return DeviceOrientation.PortraitUpsideDown;
			}

			return DeviceOrientation.Portrait;
		}
	}

	public static void Init()
	{
		// Starting from Unknown makes the first portrait reading in Update apply the orientation
		// and raise the change event.
		orientation = DeviceOrientation.Unknown;
	}

	public static void Dispose()
	{
	}

	public static void Update()
	{
		Input_Update();

		if (orientation != Input.deviceOrientation)
		{
			// Only portrait readings are applied. Landscape or flat readings leave orientation
			// unchanged, so the outer check passes again each frame without effect.
			if (Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
			{
				if (Input.deviceOrientation == DeviceOrientation.Portrait)
				{
					Screen.orientation = ScreenOrientation.Portrait;
				}
				else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
				{
					Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				}

				orientation = Input.deviceOrientation;
				Event_Orientation_Change();
			}
		}
	}

	public static void Android_Buttons_Flush()
	{
		__back = null;
		__search = null;
		__menu = null;

		savedBackCallbacks.Clear();
		savedMenuCallbacks.Clear();
		savedSearchCallbacks.Clear();
	}

	/// <summary>
	/// The current callbacks are replaced without being pushed; call Android_Buttons_Save first to
	/// be able to restore them.
	/// </summary>
	public static void Android_Buttons_Set(AndroidButtonEvent pBackCallback, AndroidButtonEvent pSearchCallback = null, AndroidButtonEvent pMenuCallback = null)
	{
		__back = pBackCallback;
		__search = pSearchCallback;
		__menu = pMenuCallback;
	}

	public static void Android_Buttons_Save()
	{
		savedBackCallbacks.Push(__back);
		savedSearchCallbacks.Push(__search);
		savedMenuCallbacks.Push(__menu);
	}

	public static void Android_Buttons_Restore()
	{
		// The three stacks are pushed together and popped together. Calling Restore with nothing
		// saved makes Stack.Pop throw InvalidOperationException.
		__back = savedBackCallbacks.Pop();
		__search = savedSearchCallbacks.Pop();
		__menu = savedMenuCallbacks.Pop();
	}

	static void Input_Update()
	{
		if (Managers.Game.inputActive && !androidButtonsLocked)
		{
			// At most one button is handled per frame, checked in the order Escape, Menu, F2.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Event_Button_Android_Back();
			}
			else if (Input.GetKeyDown(KeyCode.Menu))
			{
				Event_Button_Android_Menu();
			}
			else if (Input.GetKeyDown(KeyCode.F2))
			{
				Event_Button_Android_Search();
			}
		}
	}

	static void Input_Scan()
	{
		// Logs the name of every key code from 0 to 511 that went down this frame.
		for (int i = 0; i < 512; ++i)
		{
			if (Input.GetKeyDown((KeyCode)i))
			{
				Util.Log(">>> " + ((KeyCode)i).ToString());
			}
		}
	}

	static void Event_Button_Android_Back()
	{
		if (__back != null)
		{
			__back();
		}
	}

	static void Event_Button_Android_Search()
	{
		if (__search != null)
		{
			__search();
		}
	}

	static void Event_Button_Android_Menu()
	{
		if (__menu != null)
		{
			__menu();
		}
	}

	static void Event_Orientation_Change()
	{
		AdvertManager.Event_Orientation_Change();
	}
}
