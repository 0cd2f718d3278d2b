// Stand-in for EZ GUI's EZScreenPlacement (the UI plug-in is not available here): the screen is a fixed size and views are
// authored for it, so objects stay where the view puts them.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;

	public void SetCamera()
	{
		renderCamera = Camera.main;
	}

	public void PositionOnScreen()
	{
	}

	public void PositionOnScreenRecursively()
	{
	}
}
