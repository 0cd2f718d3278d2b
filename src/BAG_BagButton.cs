/*
 * The HUD button that sends the current bag off to be checked. The par variant also shows how many
 * bags the shift allows. It registers itself as the HUD's bag button, so the grid can press it
 * for a full bag; Press may come again while a check runs (the grid presses it every half second).
 * The button takes a tap once the bag is full enough, until the bag is checked.
 */
using UnityEngine;

public class BAG_BagButton : MonoBehaviour
{
	public UIButton button;
	/// <summary>
	/// Shows the par; the par variant only.
	/// </summary>
	public SpriteText parLabel;

	void Awake()
	{
		button.SetInputDelegate(ButtonDelegate);
		button.controlIsEnabled = false;
	}

	void OnEnable()
	{
		BAG_HUD.instance.bagButton = this;
		EventManager.AddListener(OnBagMinFull, EventKind.EventBagMinFull);
		EventManager.AddListener(OnBagCheckStarted, EventKind.EventBagCheckStarted);
	}

	void OnDisable()
	{
		EventManager.RemoveListener(OnBagMinFull, EventKind.EventBagMinFull);
		EventManager.RemoveListener(OnBagCheckStarted, EventKind.EventBagCheckStarted);
	}

	void OnBagMinFull(EventBase evt)
	{
		button.controlIsEnabled = true;
	}

	void OnBagCheckStarted(EventBase evt)
	{
		button.controlIsEnabled = false;
	}

	void ButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Press();
		}
	}

	public void SetPar(int par)
	{
		parLabel.Text = par.ToString();
	}

	public void DisableButton()
	{
		button.controlIsEnabled = false;
	}

	/// <summary>
	/// Checks the bag once: the button stays off until the next bag is full enough.
	/// </summary>
	public void Press()
	{
		if (!button.controlIsEnabled)
		{
			return;
		}
		button.controlIsEnabled = false;
		BAG_BaseMode shift = Managers.Game.currentShift;
		shift.StartCoroutine(shift.FinishCurrentBag());
	}
}
