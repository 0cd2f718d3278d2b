// Stand-in for EZ GUI's FadeText (the UI plug-in is not available here): fades a text label's colour (By adds).
using UnityEngine;

/// <summary>
/// Each step sets the label's colour through SetColor; without a given start, Begin reads the
/// label's colour then.
/// </summary>
public class FadeText : EZValueAnimation<Color>
{
	private SpriteText subject;

	public static FadeText Do(SpriteText sub, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText anim = new FadeText();
		anim.subject = sub;
		anim.Run(sub, mode, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	public static FadeText Do(SpriteText sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText anim = new FadeText();
		anim.subject = sub;
		anim.Run(sub, mode, start, dest, interp, duration, delay, startDel, del);
		return anim;
	}

	protected override Color Current
	{
		get { return subject.Color; }
	}

	protected override Color By(Color from, Color amount)
	{
		return from + amount;
	}

	protected override void Apply(float t)
	{
		subject.SetColor(Lerp(start, end, t));
	}
}
