// Stand-in for EZ GUI's SmoothCrash (the UI plug-in is not available here): sways an object's localPosition by up to magnitude on
// each axis, that axis's oscillations times, dying down to where it started.
using UnityEngine;

public class SmoothCrash : EZAnimation
{
	private Transform subject;
	private Vector3 magnitude;
	private Vector3 oscillations;
	private Vector3 start;

	public static SmoothCrash Do(GameObject sub, Vector3 magnitude, Vector3 oscillations, float duration, float delay)
	{
		SmoothCrash anim = new SmoothCrash();
		anim.subject = sub.transform;
		anim.magnitude = magnitude;
		anim.oscillations = oscillations;
		anim.Run(sub, ANIM_MODE.By, linear, duration, delay, null, null);
		return anim;
	}

	protected override void Begin()
	{
		start = subject.localPosition;
	}

	protected override void Apply(float t)
	{
		float fade = 1f - t;
		subject.localPosition = start + new Vector3(
			magnitude.x * Mathf.Sin(t * Mathf.PI * 2f * oscillations.x) * fade,
			magnitude.y * Mathf.Sin(t * Mathf.PI * 2f * oscillations.y) * fade,
			magnitude.z * Mathf.Sin(t * Mathf.PI * 2f * oscillations.z) * fade);
	}
}
