/*
 * When the object starts, asks its UIPanel component to bring itself in.
 */
using UnityEngine;

public class BringInPanel : MonoBehaviour
{
	void Start()
	{
		GetComponent<UIPanel>().BringIn();
	}
}
