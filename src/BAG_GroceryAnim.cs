/*
 * Plays a grocery's face reactions (see ReactionType): one reaction at a time can be started or
 * stopped, or all of them stopped at once. Nothing is drawn here: it keeps which reaction plays.
 */
using UnityEngine;

public class BAG_GroceryAnim : MonoBehaviour
{
	/// <summary>
	/// The reaction playing; meaningful while isPlaying.
	/// </summary>
	public ReactionType currentReaction;
	public bool isPlaying;
	
	public void PlayFaceAnim(ReactionType reaction)
	{
		currentReaction = reaction;
		isPlaying = true;
	}
	
	public void StopFaceAnim(ReactionType reaction)
	{
		if (currentReaction == reaction)
		{
			isPlaying = false;
		}
	}
	
	public void StopAllFaceAnim()
	{
		isPlaying = false;
	}
}
