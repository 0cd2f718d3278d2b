// Stand-in helper for EZ GUI's panels and lists (the UI plug-in is not available here): an animation that only takes time, for
// panel transitions and list scrolls.
using UnityEngine;

internal class EZWait : EZAnimation
{
	internal static EZWait Do(Object owner, float duration, CompletionDelegate del)
	{
		EZWait wait = new EZWait();
		wait.Run(owner, ANIM_MODE.To, linear, duration, 0f, null, del);
		return wait;
	}

	protected override void Begin()
	{
	}

	protected override void Apply(float t)
	{
	}
}
