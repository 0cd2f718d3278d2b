/*
 * Gameplay events carry their kind and an optional userInfo object to EventManager's listeners.
 * Each grocery subclass adds the grocery it concerns, and the added and broken events also record
 * the time since the level loaded.
 */
using System;
using UnityEngine;

public class EventBase
{
	public EventKind type;
	public System.Object userInfo;
	
	public EventBase(EventKind type)
	{
		this.type = type;
	}
	
	public EventBase(EventKind type, System.Object userInfo)
	{
		this.type = type;
		this.userInfo = userInfo;
	}
}

public class EventGroceryAdded : EventBase
{
	public GroceryData groceryData;
	public float timeAdded;
	
	public EventGroceryAdded(GroceryData data) : base(EventKind.EventGroceryAdded)
	{
		this.groceryData = data;
		// The time is taken when the event is built, not when it is fired.
		timeAdded = Time.timeSinceLevelLoad;
	}
}

public class EventGroceryBroken : EventBase
{
	public GroceryData groceryData;
	public float timeBroken;
	
	public EventGroceryBroken(GroceryData data) : base(EventKind.EventGroceryBroken)
	{
		this.groceryData = data;
		timeBroken = Time.timeSinceLevelLoad;
	}
}

public class EventGroceryFellOffConveyor : EventBase
{
	public GroceryData groceryData;
	
	public EventGroceryFellOffConveyor(GroceryData data) : base(EventKind.EventGroceryFellOffConveyor)
	{
		this.groceryData = data;
	}
}
