// Stand-in for EZ GUI's FadeMaterial (the UI plug-in is not available here): fades a material's colour (By adds).
using UnityEngine;

public class FadeMaterial : EZAnimation
{
	private Material subject;
	private Color amount;
	private bool fromGiven;
	private Color start;
	private Color end;

	public static FadeMaterial Do(Material sub, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeMaterial anim = new FadeMaterial();
		anim.subject = sub;
		anim.amount = dest;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	// With both ends given, the animation goes from start to dest whatever the mode.
	public static FadeMaterial Do(Material sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeMaterial anim = new FadeMaterial();
		anim.subject = sub;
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
		start = subject.color;
		end = mode == ANIM_MODE.By ? start + amount : amount;
	}

	protected override void Apply(float t)
	{
		subject.color = Lerp(start, end, t);
	}
}
