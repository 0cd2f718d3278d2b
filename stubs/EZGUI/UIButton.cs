// Stand-in for EZ GUI's UIButton (the UI plug-in is not available here): a sprite button; OnInput hands an event to its delegate while it is enabled.
using UnityEngine;

public class UIButton : SpriteBase
{
	public bool controlIsEnabled = true;
	public string text = "";

	private EZInputDelegate inputDelegate;

	public string Text
	{
		get { return text; }
		set
		{
			text = value;
			SpriteText label = GetComponentInChildren<SpriteText>();
			if (label != null)
			{
				label.Text = value;
			}
		}
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled)
		{
			return;
		}
		ptr.targetObj = this;
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
	}
}
