/*
 * Checks the static event registry through AddListener, FireEvent and RemoveListener. Each
 * listener is a delegate that records what it hears in a local list or variable. Every test
 * removes each listener it added before asserting, because the registrations are made through
 * static calls and would otherwise stay for later tests.
 */
using System.Collections.Generic;
using Xunit;

public class EventManagerTests
{
	[Fact]
	public void ListenersRunInTheOrderAddedAndRemovedOnesDoNot()
	{
		List<string> heard = new List<string>();
		// Each delegate tags what it heard with the event's userInfo, so the list shows both which
		// listener ran and which firing it heard.
		EventManager.OnEventDelegate first = e => heard.Add("first:" + e.userInfo);
		EventManager.OnEventDelegate second = e => heard.Add("second:" + e.userInfo);
		EventManager.OnEventDelegate other = e => heard.Add("other");
		EventManager.AddListener(first, EventKind.EventLevelRetry);
		EventManager.AddListener(second, EventKind.EventLevelRetry);
		EventManager.AddListener(other, EventKind.EventBagMinFull);

		// Fired three times with userInfo 1, 2 and 3. Both listeners hear 1. Only second hears 2,
		// since first is removed by then. Nobody hears 3. Other never hears anything, because it
		// listens to a different kind.
		EventManager.FireEvent(new EventBase(EventKind.EventLevelRetry, 1));
		EventManager.RemoveListener(first, EventKind.EventLevelRetry);
		EventManager.FireEvent(new EventBase(EventKind.EventLevelRetry, 2));
		EventManager.RemoveListener(second, EventKind.EventLevelRetry);
		EventManager.FireEvent(new EventBase(EventKind.EventLevelRetry, 3));
		EventManager.RemoveListener(other, EventKind.EventBagMinFull);

		Assert.Equal(new[] { "first:1", "second:1", "second:2" }, heard);
	}

	[Fact]
	public void AnEventCanBeSentToTheListenersOfAnotherKind()
	{
		EventBase got = null;
		EventManager.OnEventDelegate listener = e => got = e;
		EventManager.AddListener(listener, EventKind.EventBagMinFull);
		EventBase sent = new EventBase(EventKind.EventLevelRetry);

		// The second argument routes the event to the EventBagMinFull listeners although the event
		// was built as EventLevelRetry. Assert.Same then checks that the very same object arrives.
		EventManager.FireEvent(sent, EventKind.EventBagMinFull);
		EventManager.RemoveListener(listener, EventKind.EventBagMinFull);

		Assert.Same(sent, got);
	}

	[Fact]
	public void AListenerCanRemoveItselfWhileItsEventIsSent()
	{
		List<string> heard = new List<string>();
		// Declared as null first so that the lambda can refer to itself when it removes itself.
		EventManager.OnEventDelegate once = null;
		once = e => { heard.Add("once"); EventManager.RemoveListener(once, EventKind.EventLevelRetry); };
		EventManager.OnEventDelegate next = e => heard.Add("next");
		EventManager.AddListener(once, EventKind.EventLevelRetry);
		EventManager.AddListener(next, EventKind.EventLevelRetry);

		// The one after it still hears the event; alone, it leaves no listener behind.
		EventManager.FireEvent(new EventBase(EventKind.EventLevelRetry));
		EventManager.RemoveListener(next, EventKind.EventLevelRetry);
		// Added back alone, so the third firing checks dispatch when the only listener removes
		// itself, which gives the last "once".
		EventManager.AddListener(once, EventKind.EventLevelRetry);
		EventManager.FireEvent(new EventBase(EventKind.EventLevelRetry));

		Assert.Equal(new[] { "once", "next", "once" }, heard);
	}
}
