// Stand-in for EZ GUI's AnimatePosition (the UI plug-in is not available here): moves an object's localPosition (By adds).
using UnityEngine;

public class AnimatePosition : EZAnimation
{
	private Transform subject;
	private Vector3 amount;
	private bool fromGiven;
	private Vector3 start;
	private Vector3 end;

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition anim = new AnimatePosition();
		anim.subject = sub.transform;
		anim.amount = dest;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	// With both ends given, the animation goes from start to dest whatever the mode.
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition anim = new AnimatePosition();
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
		start = subject.localPosition;
		end = mode == ANIM_MODE.By ? start + amount : amount;
	}

	protected override void Apply(float t)
	{
		subject.localPosition = Lerp(start, end, t);
	}
}
