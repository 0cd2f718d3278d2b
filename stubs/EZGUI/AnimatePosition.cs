// Stand-in for EZ GUI's AnimatePosition (the UI plug-in is not available here): moves an object's localPosition (By adds).
using UnityEngine;

public class AnimatePosition : EZValueAnimation<Vector3>
{
	private Transform subject;

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition anim = new AnimatePosition();
		anim.subject = sub.transform;
		anim.Run(sub, mode, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition anim = new AnimatePosition();
		anim.subject = sub.transform;
		anim.Run(sub, mode, start, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override Vector3 Current
	{
		get { return subject.localPosition; }
	}

	protected override Vector3 By(Vector3 from, Vector3 amount)
	{
		return from + amount;
	}

	protected override void Apply(float t)
	{
		subject.localPosition = Lerp(start, end, t);
	}
}
