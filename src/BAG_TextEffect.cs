/*
 * Animates a piece of floating text in a VFX prefab with the effect chosen in effectToPlay.
 */
using UnityEngine;

public class BAG_TextEffect : MonoBehaviour
{
	public TextEffect effectToPlay;
	
	public void PlaySelectedEffect(string text, Vector3 position, Vector3 moveDirection, float delay, float scale, float duration, bool destroyWhenDone, SpriteText.Anchor_Pos anchor)
	{
	}
}
