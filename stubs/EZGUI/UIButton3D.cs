// Stand-in for EZ GUI's UIButton3D (the UI plug-in is not available here): a button on a 3D object; OnInput hands an event to its delegate while it is enabled.
using UnityEngine;

public class UIButton3D : MonoBehaviour
{
	public bool controlIsEnabled = true;

	private EZInputDelegate inputDelegate;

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
