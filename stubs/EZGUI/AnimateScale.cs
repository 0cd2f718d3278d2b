// Stand-in for EZ GUI's AnimateScale (the UI plug-in is not available here): scales an object's localScale (By multiplies).
using UnityEngine;

public class AnimateScale : EZAnimation
{
	private Transform subject;
	private Vector3 amount;
	private bool fromGiven;
	private Vector3 start;
	private Vector3 end;

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale anim = new AnimateScale();
		anim.subject = sub.transform;
		anim.amount = dest;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	// With both ends given, the animation goes from start to dest whatever the mode.
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale anim = new AnimateScale();
		anim.subject = sub.transform;
		anim.fromGiven = true;
		anim.start = start;
		anim.end = dest;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override void Begin()
	{
		if (fromGiven)
		{
			return;
		}
		start = subject.localScale;
		end = mode == ANIM_MODE.By ? Vector3.Scale(start, amount) : amount;
	}

	protected override void Apply(float t)
	{
		subject.localScale = Lerp(start, end, t);
	}
}
