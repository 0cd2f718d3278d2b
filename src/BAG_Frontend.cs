/*
 * The frontend's shared scenery: the panel manager that holds the menu panels, and the doors that
 * close over the menus and open onto pack select.
 */
using UnityEngine;

public class BAG_Frontend : MonoBehaviour
{
	const float DOOR_OPEN_DURATION = 1f;

	public UIPanelManager panelManager;

	// The doors, placed closed in the view; opening slides each one doorTravel out to its side
	public Transform leftDoor;
	public Transform rightDoor;
	public float doorTravel = 4f;

	private Vector3 leftDoorClosedPos;
	private Vector3 rightDoorClosedPos;
	private AnimatePosition leftDoorAnim;
	private AnimatePosition rightDoorAnim;

	void Awake()
	{
		leftDoorClosedPos = leftDoor.localPosition;
		rightDoorClosedPos = rightDoor.localPosition;
	}

	public void CloseDoors(float pDuration = 0f)
	{
		MoveDoors(leftDoorClosedPos, rightDoorClosedPos, pDuration);
	}

	public void OpenDoors()
	{
		MoveDoors(leftDoorClosedPos + Vector3.left * doorTravel, rightDoorClosedPos + Vector3.right * doorTravel, DOOR_OPEN_DURATION);
	}

	void MoveDoors(Vector3 pLeftPos, Vector3 pRightPos, float pDuration)
	{
		if (leftDoorAnim != null) { leftDoorAnim.Stop(); leftDoorAnim = null; }
		if (rightDoorAnim != null) { rightDoorAnim.Stop(); rightDoorAnim = null; }

		if (pDuration <= 0f)
		{
			leftDoor.localPosition = pLeftPos;
			rightDoor.localPosition = pRightPos;
		}
		else
		{
			leftDoorAnim = AnimatePosition.Do(leftDoor.gameObject, EZAnimation.ANIM_MODE.To, pLeftPos, EZAnimation.sinusInOut, pDuration, 0f);
			rightDoorAnim = AnimatePosition.Do(rightDoor.gameObject, EZAnimation.ANIM_MODE.To, pRightPos, EZAnimation.sinusInOut, pDuration, 0f);
		}
	}
}
