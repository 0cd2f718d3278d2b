// Part of the EZ GUI stand-in (the UI plug-in is not available here): the animations that take one value of their subject over time,
// to a destination (To), from where it is by an amount (By), or between two given ends.
using UnityEngine;

public abstract class EZValueAnimation<T> : EZAnimation
{
	private T amount;
	private bool fromGiven;
	protected T start;
	protected T end;

	// The subject's value now, and where By takes it.
	protected abstract T Current { get; }
	protected abstract T By(T from, T amount);

	protected void Run(Object target, ANIM_MODE mode, T dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		amount = dest;
		Run(target, mode, interp, duration, delay, startDel, del);
	}

	// With both ends given, the animation goes from start to dest whatever the mode.
	protected void Run(Object target, ANIM_MODE mode, T start, T dest, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		fromGiven = true;
		this.start = start;
		end = dest;
		Run(target, mode, interp, duration, delay, startDel, del);
	}

	protected override void Begin()
	{
		if (fromGiven)
		{
			return;
		}
		start = Current;
		end = mode == ANIM_MODE.By ? By(start, amount) : amount;
	}
}
