// Stand-in for EZ GUI's FadeSpriteAlpha (the UI plug-in is not available here): fades only a sprite's alpha (By adds).
using UnityEngine;

public class FadeSpriteAlpha : EZAnimation
{
	private SpriteRoot subject;
	private float amount;
	private bool fromGiven;
	private float start;
	private float end;

	public static FadeSpriteAlpha Do(SpriteRoot sub, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSpriteAlpha anim = new FadeSpriteAlpha();
		anim.subject = sub;
		anim.amount = dest.a;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	// With both ends given, the animation goes from start to dest whatever the mode.
	public static FadeSpriteAlpha Do(SpriteRoot sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSpriteAlpha anim = new FadeSpriteAlpha();
		anim.subject = sub;
		anim.fromGiven = true;
		anim.start = start.a;
		anim.end = dest.a;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override void Begin()
	{
		if (fromGiven)
		{
			return;
		}
		start = subject.Color.a;
		end = mode == ANIM_MODE.By ? start + amount : amount;
	}

	protected override void Apply(float t)
	{
		Color c = subject.Color;
		c.a = start + (end - start) * t;
		subject.SetColor(c);
	}
}
