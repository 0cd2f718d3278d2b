// Stand-in for EZ GUI's AnimateRotation (the UI plug-in is not available here): turns an object's localEulerAngles (By adds).
using UnityEngine;

public class AnimateRotation : EZAnimation
{
	private Transform subject;
	private Vector3 amount;
	private bool fromGiven;
	private Vector3 start;
	private Vector3 end;

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation anim = new AnimateRotation();
		anim.subject = sub.transform;
		anim.amount = dest;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	// With both ends given, the animation goes from start to dest whatever the mode.
	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation anim = new AnimateRotation();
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
		start = subject.localEulerAngles;
		end = mode == ANIM_MODE.By ? start + amount : amount;
	}

	protected override void Apply(float t)
	{
		subject.localEulerAngles = Lerp(start, end, t);
	}
}
