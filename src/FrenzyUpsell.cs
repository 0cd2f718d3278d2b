/*
 * The frenzy level's coin upsell screen, shown with the text key of its message.
 */
using UnityEngine;

public class FrenzyUpsell : MonoBehaviour
{
	public void Show(string messageKey)
	{
	}
}
