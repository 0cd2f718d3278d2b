/*
 * Plays a grocery's face reactions (see ReactionType): one reaction at a time can be started or
 * stopped, or all of them stopped at once.
 */
using UnityEngine;

public class BAG_GroceryAnim : MonoBehaviour
{
	public void PlayFaceAnim(ReactionType reaction)
	{
	}
	
	public void StopFaceAnim(ReactionType reaction)
	{
	}
	
	public void StopAllFaceAnim()
	{
	}
}
