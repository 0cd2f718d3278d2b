/*
 * Base of a shift's goals. A goal is either a medal goal (MedalConditionsMet, with its medal icon)
 * or an end condition (EndConditionsMet, then gameplayResult says what the mode does: bag the
 * current bag, bag it and end the shift, or end the shift at once). inUse says whether the mode
 * still watches it. GetFailMessage explains a failure on the results screen.
 */
using UnityEngine;

public class BAG_Goal : MonoBehaviour {
	
	public bool inUse = true;
	public GameplayResult gameplayResult;
	public string failMessage = string.Empty;
	
	#region BAG_Goal Implementation
	
	public virtual void Show() {
	}
	
	public virtual void Hide() {
	}
	
	public virtual bool MedalConditionsMet() {
		return false;
	}
	
	public virtual bool EndConditionsMet() {
		return false;
	}
	
	public virtual GameObject GetMedalIcon() {
		return null;
	}
	
	/// <summary>
	/// The fail message in the current language: failMessage is a language key (a text that is no key
	/// comes back as it is).
	/// </summary>
	public virtual string GetFailMessage() {
		return LanguageManager.String_TryGetValue(failMessage);
	}
	
	#endregion
}
