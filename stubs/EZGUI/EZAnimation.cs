// Stand-in for EZ GUI's EZAnimation (the UI plug-in is not available here): the base of the animations the hidden EZAnimator runs
// each frame, with the easing functions. A delay waits first; a negative duration loops forever (back and forth when pingPong).
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		To,
		By,
		FromTo
	}

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	public bool pingPong = true;
	public bool repeatDelay = true;
	public bool UpdateWhenPaused = true;

	protected ANIM_MODE mode;

	private Object target;
	private Interpolator interpolator;
	private float duration;
	private float delay;
	private float waiting;
	private float elapsed;
	private bool loop;
	private bool begun;
	private bool backward;
	private CompletionDelegate startDelegate;
	private CompletionDelegate completedDelegate;

	// Takes the starting values (for To and By) when the animation begins, after its delay.
	protected abstract void Begin();

	// Sets the subject to the value at fraction t (0 at the start, 1 at the end; easing may overshoot).
	protected abstract void Apply(float t);

	protected void Run(Object target, ANIM_MODE mode, Interpolator interp, float duration, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		this.target = target;
		this.mode = mode;
		interpolator = interp;
		loop = duration < 0f;
		this.duration = Mathf.Abs(duration);
		this.delay = delay;
		waiting = delay;
		startDelegate = startDel;
		completedDelegate = del;
		EZAnimator.Add(this);
	}

	public void Stop()
	{
		EZAnimator.Remove(this);
	}

	// Jumps to the end value and completes.
	public void End()
	{
		if (target != null)
		{
			if (!begun)
			{
				begun = true;
				Begin();
			}
			Apply(Ease(duration));
		}
		Finish();
	}

	internal void Step(float dt)
	{
		if (target == null)
		{
			EZAnimator.Remove(this);
			return;
		}
		if (waiting > 0f)
		{
			waiting -= dt;
			if (waiting > 0f)
			{
				return;
			}
			dt = -waiting;
			waiting = 0f;
		}
		if (!begun)
		{
			begun = true;
			Begin();
			if (startDelegate != null)
			{
				startDelegate(this);
			}
		}
		elapsed += dt;
		if (elapsed < duration)
		{
			Apply(Ease(elapsed));
			return;
		}
		Apply(Ease(duration));
		if (loop)
		{
			elapsed = 0f;
			if (pingPong)
			{
				backward = !backward;
			}
			if (repeatDelay)
			{
				waiting = delay;
			}
			return;
		}
		Finish();
	}

	private void Finish()
	{
		EZAnimator.Remove(this);
		if (completedDelegate != null)
		{
			completedDelegate(this);
		}
	}

	private float Ease(float time)
	{
		if (duration <= 0f)
		{
			return 1f;
		}
		return interpolator(backward ? duration - time : time, 0f, 1f, duration);
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return a + (b - a) * t;
	}

	protected static Color Lerp(Color a, Color b, float t)
	{
		return a + (b - a) * t;
	}

	// Easing functions: value at time, going from start by delta over duration.

	public static float linear(float time, float start, float delta, float duration)
	{
		return delta * time / duration + start;
	}

	public static float quadraticIn(float time, float start, float delta, float duration)
	{
		time /= duration;
		return delta * time * time + start;
	}

	public static float quadraticOut(float time, float start, float delta, float duration)
	{
		time /= duration;
		return -delta * time * (time - 2f) + start;
	}

	public static float cubicIn(float time, float start, float delta, float duration)
	{
		time /= duration;
		return delta * time * time * time + start;
	}

	public static float quarticIn(float time, float start, float delta, float duration)
	{
		time /= duration;
		return delta * time * time * time * time + start;
	}

	public static float quarticOut(float time, float start, float delta, float duration)
	{
		time = time / duration - 1f;
		return -delta * (time * time * time * time - 1f) + start;
	}

	public static float quinticIn(float time, float start, float delta, float duration)
	{
		time /= duration;
		return delta * time * time * time * time * time + start;
	}

	public static float sinusInOut(float time, float start, float delta, float duration)
	{
		return -delta / 2f * (Mathf.Cos(Mathf.PI * time / duration) - 1f) + start;
	}

	public static float expIn(float time, float start, float delta, float duration)
	{
		return time == 0f ? start : delta * Mathf.Pow(2f, 10f * (time / duration - 1f)) + start;
	}

	public static float circIn(float time, float start, float delta, float duration)
	{
		time /= duration;
		return -delta * (Mathf.Sqrt(1f - time * time) - 1f) + start;
	}

	public static float circOut(float time, float start, float delta, float duration)
	{
		time = time / duration - 1f;
		return delta * Mathf.Sqrt(1f - time * time) + start;
	}

	public static float circInOut(float time, float start, float delta, float duration)
	{
		time /= duration / 2f;
		if (time < 1f)
		{
			return -delta / 2f * (Mathf.Sqrt(1f - time * time) - 1f) + start;
		}
		time -= 2f;
		return delta / 2f * (Mathf.Sqrt(1f - time * time) + 1f) + start;
	}

	public static float backOut(float time, float start, float delta, float duration)
	{
		const float s = 1.70158f;
		time = time / duration - 1f;
		return delta * (time * time * ((s + 1f) * time + s) + 1f) + start;
	}

	// Overshoots and settles on the end value.
	public static float spring(float time, float start, float delta, float duration)
	{
		float p = time / duration;
		float v = (Mathf.Sin(p * Mathf.PI * (0.2f + 2.5f * p * p * p)) * Mathf.Pow(1f - p, 2.2f) + p) * (1f + 1.2f * (1f - p));
		return delta * v + start;
	}
}
