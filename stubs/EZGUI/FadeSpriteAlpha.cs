// Stand-in for EZ GUI's FadeSpriteAlpha (the UI plug-in is not available here): fades only a sprite's alpha (By adds).
using UnityEngine;

/// <summary>
/// Only the given colours' alpha is used; each step changes alpha alone, keeping the sprite's
/// current red, green and blue.
/// </summary>
public class FadeSpriteAlpha : EZValueAnimation<float>
{
	private SpriteRoot subject;

	public static FadeSpriteAlpha Do(SpriteRoot sub, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSpriteAlpha anim = new FadeSpriteAlpha();
		anim.subject = sub;
		anim.Run(sub, mode, dest.a, interp, duration, delay, startDel, del);
		return anim;
	}

	public static FadeSpriteAlpha Do(SpriteRoot sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeSpriteAlpha anim = new FadeSpriteAlpha();
		anim.subject = sub;
		anim.Run(sub, mode, start.a, dest.a, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override float Current
	{
		get { return subject.Color.a; }
	}

	protected override float By(float from, float amount)
	{
		return from + amount;
	}

	protected override void Apply(float t)
	{
		Color c = subject.Color;
		c.a = start + (end - start) * t;
		subject.SetColor(c);
	}
}
