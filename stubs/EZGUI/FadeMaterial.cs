// Stand-in for EZ GUI's FadeMaterial (the UI plug-in is not available here): fades a material's colour (By adds).
using UnityEngine;

/// <summary>
/// Each step sets the material's colour between start and end; without a given start, Begin reads
/// its colour then.
/// </summary>
public class FadeMaterial : EZValueAnimation<Color>
{
	private Material subject;

	public static FadeMaterial Do(Material sub, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeMaterial anim = new FadeMaterial();
		anim.subject = sub;
		anim.Run(sub, mode, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	public static FadeMaterial Do(Material sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeMaterial anim = new FadeMaterial();
		anim.subject = sub;
		anim.Run(sub, mode, start, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override Color Current
	{
		get { return subject.color; }
	}

	protected override Color By(Color from, Color amount)
	{
		return from + amount;
	}

	protected override void Apply(float t)
	{
		subject.color = Lerp(start, end, t);
	}
}
