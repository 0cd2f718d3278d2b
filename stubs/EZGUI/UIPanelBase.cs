// Stand-in for EZ GUI's UIPanelBase (the UI plug-in is not available here): the base of panels and the type their transition delegates receive.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);
}
