// Stand-in for EZ GUI's PunchScale (the UI plug-in is not available here): swells an object's localScale by up to magnitude and
// lets it settle back.
using UnityEngine;

public class PunchScale : EZAnimation
{
	private Transform subject;
	private Vector3 magnitude;
	private Vector3 start;

	public static PunchScale Do(GameObject sub, Vector3 magnitude, float duration, float delay)
	{
		PunchScale anim = new PunchScale();
		anim.subject = sub.transform;
		anim.magnitude = magnitude;
		anim.Run(sub, ANIM_MODE.By, linear, duration, delay, null, null);
		return anim;
	}

	protected override void Begin()
	{
		start = subject.localScale;
	}

	protected override void Apply(float t)
	{
		subject.localScale = start + magnitude * (Mathf.Sin(t * Mathf.PI * 3f) * (1f - t));
	}
}
