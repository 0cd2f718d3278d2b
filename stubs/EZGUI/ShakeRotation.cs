// Stand-in for EZ GUI's ShakeRotation (the UI plug-in is not available here): rocks an object's localEulerAngles by up to magnitude,
// oscillations times, dying down to where it started.
using UnityEngine;

public class ShakeRotation : EZAnimation
{
	private Transform subject;
	private Vector3 magnitude;
	private float oscillations;
	private Vector3 start;

	public static ShakeRotation Do(GameObject sub, Vector3 magnitude, float oscillations, float duration, float delay)
	{
		ShakeRotation anim = new ShakeRotation();
		anim.subject = sub.transform;
		anim.magnitude = magnitude;
		anim.oscillations = oscillations;
		anim.Run(sub, ANIM_MODE.By, linear, duration, delay, null, null);
		return anim;
	}

	protected override void Begin()
	{
		start = subject.localEulerAngles;
	}

	protected override void Apply(float t)
	{
		subject.localEulerAngles = start + magnitude * (Mathf.Sin(t * Mathf.PI * 2f * oscillations) * (1f - t));
	}
}
