/*
 * The main menu's idle animation, played while the menu is shown: each of its objects wiggles
 * back and forth about its own rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuAnim : MonoBehaviour
{
	public GameObject[] wiggleObjects;
	public float wiggleAngle = 2f;
	public float wiggleTime = 0.8f;

	private List<AnimateRotation> wiggles = new List<AnimateRotation>();
	private Vector3[] restAngles;

	public void PlayAnim()
	{
		restAngles = new Vector3[wiggleObjects.Length];
		for (int i = 0; i < wiggleObjects.Length; i++)
		{
			restAngles[i] = wiggleObjects[i].transform.localEulerAngles;
			AnimateRotation r = AnimateRotation.Do(wiggleObjects[i], EZAnimation.ANIM_MODE.By, restAngles[i] + Vector3.back * wiggleAngle,
				restAngles[i] + Vector3.forward * wiggleAngle, EZAnimation.sinusInOut, -wiggleTime);
			r.pingPong = true;
			wiggles.Add(r);
		}
	}

	public void StopAnim()
	{
		for (int i = 0; i < wiggles.Count; i++)
		{
			wiggles[i].Stop();
		}
		wiggles.Clear();
		if (restAngles != null)
		{
			for (int i = 0; i < wiggleObjects.Length; i++)
			{
				wiggleObjects[i].transform.localEulerAngles = restAngles[i];
			}
		}
	}
}
