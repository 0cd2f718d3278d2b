// Stand-in for EZ GUI's UIPanel (the UI plug-in is not available here): BringIn shows the panel's object and Dismiss hides it when a short
// transition ends; the delegates added with AddTempTransitionDelegate fire once, when the next transition ends. A panel shrunk to
// nothing before BringIn (popups, main menu buttons) ends the bring-in at full size, as the game's scale-in transitions do.
using UnityEngine;

public class UIPanel : UIPanelBase
{
	private const float transitionTime = 0.25f;

	private EZTransition[] transitions = new EZTransition[] { new EZTransition(), new EZTransition() };
	private TransitionCompleteDelegate tempTransitionDelegates;

	public void BringIn()
	{
		StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public void Dismiss()
	{
		StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}

	public EZTransition GetTransition(UIPanelManager.SHOW_MODE mode)
	{
		return transitions[(int)mode];
	}

	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempTransitionDelegates += del;
	}

	internal void BringInImmediate()
	{
		StopTransitions();
		gameObject.SetActive(true);
	}

	internal void DismissImmediate()
	{
		StopTransitions();
		gameObject.SetActive(false);
	}

	private void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		StopTransitions();
		if (mode == UIPanelManager.SHOW_MODE.BringInForward)
		{
			gameObject.SetActive(true);
		}
		EZTransition transition = transitions[(int)mode];
		transition.timer = EZWait.Do(this, transitionTime, delegate(EZAnimation anim) {
			TransitionDone(mode, transition);
		});
	}

	private void StopTransitions()
	{
		for (int i = 0; i < transitions.Length; i++)
		{
			transitions[i].StopSafe();
		}
	}

	private void TransitionDone(UIPanelManager.SHOW_MODE mode, EZTransition transition)
	{
		transition.timer = null;
		if (mode == UIPanelManager.SHOW_MODE.DismissForward)
		{
			gameObject.SetActive(false);
		}
		else if (transform.localScale == Vector3.zero)
		{
			transform.localScale = Vector3.one;
		}
		TransitionCompleteDelegate del = tempTransitionDelegates;
		tempTransitionDelegates = null;
		if (del != null)
		{
			del(this, transition);
		}
	}
}
