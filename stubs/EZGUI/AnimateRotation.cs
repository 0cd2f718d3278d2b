// Stand-in for EZ GUI's AnimateRotation (the UI plug-in is not available here): turns an object's localEulerAngles (By adds).
using UnityEngine;

public class AnimateRotation : EZValueAnimation<Vector3>
{
	private Transform subject;

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation anim = new AnimateRotation();
		anim.subject = sub.transform;
		anim.Run(sub, mode, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotation anim = new AnimateRotation();
		anim.subject = sub.transform;
		anim.Run(sub, mode, start, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override Vector3 Current
	{
		get { return subject.localEulerAngles; }
	}

	protected override Vector3 By(Vector3 from, Vector3 amount)
	{
		return from + amount;
	}

	protected override void Apply(float t)
	{
		subject.localEulerAngles = Lerp(start, end, t);
	}
}
