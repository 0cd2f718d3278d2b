/*
 * How a shift scores: the star mode its star goal counts in, what a grouping and a time bonus are
 * worth, and the text effects that show them. Each mode adds its own hooks subclass unless the
 * shift's object already carries scoring rules.
 */
using UnityEngine;

public class BAG_BaseScoringRules : MonoBehaviour
{
	public StarMode starMode;
	
	public virtual void GroupMade(Group group, float delay)
	{
	}
	
	public virtual void ApplyTimeBonus(float seconds, bool showVFX)
	{
	}
	
	public virtual void EndCombo()
	{
	}
	
	public virtual void ShowBagVFX(int score, string text, float delay)
	{
	}
	
	/// <summary>
	/// Shows text at a viewport position with the given effect and returns the effect, or null.
	/// </summary>
	public virtual BAG_TextEffect ShowTextVFX(Vector3 viewportPos, string text, TextEffect effect, Color color, float scale, float duration, float delay)
	{
		return null;
	}
}
