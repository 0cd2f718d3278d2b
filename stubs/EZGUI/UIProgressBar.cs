// Stand-in for EZ GUI's UIProgressBar (the UI plug-in is not available here): a bar's value (0..1) and its animation state; nothing is drawn.
using UnityEngine;

public class UIProgressBar : SpriteBase
{
	private float value;
	private string animName;
	private bool animPaused;
	private int curFrame;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}

	public void PlayAnim(string name)
	{
		animName = name;
		animPaused = false;
		curFrame = 0;
	}

	public void PauseAnim()
	{
		animPaused = true;
	}

	public void SetCurFrame(int index)
	{
		curFrame = index;
	}
}
