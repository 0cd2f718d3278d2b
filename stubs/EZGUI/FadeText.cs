// Stand-in for EZ GUI's FadeText (the UI plug-in is not available here): fades a text label's colour (By adds).
using UnityEngine;

public class FadeText : EZAnimation
{
	private SpriteText subject;
	private Color amount;
	private bool fromGiven;
	private Color start;
	private Color end;

	public static FadeText Do(SpriteText sub, ANIM_MODE mode, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText anim = new FadeText();
		anim.subject = sub;
		anim.amount = dest;
		anim.Run(sub, mode, interp, duration, delay, startDel, del);
		return anim;
	}

	// With both ends given, the animation goes from start to dest whatever the mode.
	public static FadeText Do(SpriteText sub, ANIM_MODE mode, Color start, Color dest, Interpolator interp, float duration, float delay = 0f, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		FadeText anim = new FadeText();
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
		start = subject.Color;
		end = mode == ANIM_MODE.By ? start + amount : amount;
	}

	protected override void Apply(float t)
	{
		subject.SetColor(Lerp(start, end, t));
	}
}
