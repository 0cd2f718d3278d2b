// Stand-in for EZ GUI's AnimateScale (the UI plug-in is not available here): scales an object's localScale (By multiplies).
using UnityEngine;

public class AnimateScale : EZValueAnimation<Vector3>
{
	private Transform subject;

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale anim = new AnimateScale();
		anim.subject = sub.transform;
		anim.Run(sub, mode, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale anim = new AnimateScale();
		anim.subject = sub.transform;
		anim.Run(sub, mode, start, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override Vector3 Current
	{
		get { return subject.localScale; }
	}

	protected override Vector3 By(Vector3 from, Vector3 amount)
	{
		return Vector3.Scale(from, amount);
	}

	protected override void Apply(float t)
	{
		subject.localScale = Lerp(start, end, t);
	}
}
