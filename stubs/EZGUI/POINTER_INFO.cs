// Stand-in for EZ GUI's POINTER_INFO and EZInputDelegate (the UI plug-in is not available here): the input event a control hands to its delegate.
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE
	}

	public INPUT_EVENT evt;
	public Vector3 devicePos;
	public Vector3 origPos;
	public MonoBehaviour targetObj;
}
