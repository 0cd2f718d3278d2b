// Stand-in for EZ GUI's Crash (the UI plug-in is not available here): jolts an object's localPosition by up to magnitude, dying down
// to where it started.
using UnityEngine;

public class Crash : EZAnimation
{
	private const float oscillations = 4f;

	private Transform subject;
	private Vector3 magnitude;
	private Vector3 start;

	public static Crash Do(GameObject sub, Vector3 magnitude, float duration, float delay)
	{
		Crash anim = new Crash();
		anim.subject = sub.transform;
		anim.magnitude = magnitude;
		anim.Run(sub, ANIM_MODE.By, linear, duration, delay, null, null);
		return anim;
	}

	protected override void Begin()
	{
		start = subject.localPosition;
	}

	protected override void Apply(float t)
	{
		subject.localPosition = start + magnitude * (Mathf.Sin(t * Mathf.PI * 2f * oscillations) * (1f - t));
	}
}
