/*
 * Sends events to listeners chosen by each event's EventKind, calling them one after another in
 * the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EventManager
{
	public delegate void OnEventDelegate(EventBase evt);

	/// <summary>
	/// Holds one list per EventKind, indexed by its integer value, so only kinds with values 0 to
	/// 23 fit in the array.
	/// </summary>
	private static List<OnEventDelegate>[] listeners = new List<OnEventDelegate>[24];
	
	public static void AddListener(OnEventDelegate newListenerDelegate, EventKind type)
	{
		int i = (int)type;
		
		if (listeners[i] == null)
		{
			listeners[i] = new List<OnEventDelegate>();
		}
		// Nothing stops duplicates: adding the same delegate twice makes it run twice per event.
		listeners[i].Add(newListenerDelegate);
	}
	
	public static void RemoveListener(OnEventDelegate listenerDelegate, EventKind type)
	{
		int i = (int)type;
		
		if (listeners[i] == null)
		{
			return;
		}
		if (listeners[i].Contains(listenerDelegate))
		{
			listeners[i].Remove(listenerDelegate);
		}
		if (listeners[i].Count == 0)
		{
			// An empty list is set back to null, which makes FireEvent return early for that kind.
			listeners[i] = null;
		}
	}
	
	public static void FireEvent(EventBase evt)
	{
		FireEvent(evt, evt.type);
	}
	
	/// <summary>
	/// Lets a caller send an event to the listeners of a kind other than its own type.
	/// </summary>
	public static void FireEvent(EventBase evt, EventKind type)
	{
		int i = (int)type;
		 
		if (listeners[i] == null)
		{
			return;
		}
		// Count is read again on every pass, so a listener added for this kind while events are
		// being sent is called in the same pass.
		List<OnEventDelegate> kindListeners = listeners[i];
		for (int j = 0; j < kindListeners.Count; j++)
		{
			OnEventDelegate functionCall = kindListeners[j];
			functionCall(evt);
			// A listener removed during the call moves the later ones down, so this index is read again.
			if (j < kindListeners.Count && kindListeners[j] != functionCall)
			{
				j--;
			}
		}
	}
}
