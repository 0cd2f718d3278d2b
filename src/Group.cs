/*
 * Decides whether a set of adjacent groceries counts as this grouping and, if it does, pays it out
 * once. Trigger runs IsGroupingValid, records the groceries as used and bumps the per-level and
 * per-bag counters. It then hands scoring to the shift's scoring rules and plays text and particle
 * effects, glows and sound, counts achievements and fires an event. The usedGroceries list and the
 * two counters carry over between calls. Reset clears all of them and ResetBagTriggerCount clears
 * only the bag count; until one is called, the caps and the reuse rule keep counting earlier
 * triggers. TriggerSilently marks groceries as used with none of the payout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Group
{
	/// <summary>
	/// TOUCHING adds no position check in IsGroupingValid. BOTTOM_ALIGNED requires every grocery in
	/// the group to report the same grid bottom row.
	/// </summary>
	public enum Positioning { TOUCHING, BOTTOM_ALIGNED };
	private const string SFX_PATH = "Gameplay/SFX/Groupings/";
	
	public string name = "Grouping";
	public List<GroceryType> groceries;
	/// <summary>
	/// Holds the groceries this grouping has already paid out for and drives the reuse rule in
	/// IsGroupingValid. Only Reset clears it.
	/// </summary>
	private List<BAG_Grocery> usedGroceries;
	public Positioning positioning;
	/// <summary>
	/// A cap of 0 or less means no limit. Both caps are checked only outside Endless Rampage and
	/// Frenzy levels.
	/// </summary>
	public int maxTriggersPerLevel;
	public int maxTriggersPerBag;
	public int levelTriggerCount;
	private int bagTriggerCount;
	public GameObject triggerVFX;
	public TextEffect textAnimationType;
	public string triggerVFXText = string.Empty;
	public Color vfxTextColor = Color.black;
	public float vfxTextScale = 1;
    public float vfxTextDuration = 1;
    public Vector3 vfxMoveDirection = Vector3.up;
	public string triggerAudioClipName;
	public int scoreBonus;
	public int ultimateBaggerBonus = 1;
	public int endlessRampageBonus = 1;
	public int powerSurgeBonus = 1;
	public bool useInFrenzy;
	/// <summary>
	/// Picks which event kind Trigger fires; it has no effect on validity or scoring.
	/// </summary>
	public bool useInNemesis;
	public GameObject groupTipPrefab;
	
	public Group()
	{
		groceries = new List<GroceryType>();
		usedGroceries = new List<BAG_Grocery>();	
	}
	
	public Group(string groupName) : this()
	{
		name = groupName;
	}
	
	public Group(string pName, GroceryType[] groceryList) : this(pName)
	{
		groceries.AddRange(groceryList);
	}

	public string triggerVFXTextLocalized
	{
		get { return LanguageManager.String_TryGetValue(triggerVFXText); }
	}

	public void Reset()
	{
		usedGroceries.Clear();
		levelTriggerCount = 0;
		ResetBagTriggerCount();
	}
	
	public void ResetBagTriggerCount()
	{
		bagTriggerCount = 0;
	}
	
	/// <summary>
	/// Returns false and changes nothing when the group is invalid, otherwise true after the full
	/// payout. The same delay goes to scoring, text, glow and sound so they all start together.
	/// </summary>
	public bool Trigger(List<BAG_Grocery> groceryGroup, float delay)
	{
		if (!IsGroupingValid(groceryGroup)) {
			return false;
		}
		// The groceries are recorded before any effect runs, so a repeat call with the same
		// groceries is judged by the reuse rule.
		usedGroceries.AddRange(groceryGroup);
		levelTriggerCount++;
		bagTriggerCount++;
		ApplyScoreBonus(delay);
		
		// Frenzy levels get no text or particle effect. Elsewhere the effect sits at the centre of
		// the union of all grocery colliders, and index 0 is read, so the group must not be empty.
		if (Managers.Game.currentShift.levelType != LevelType.Frenzy) {
			Bounds collectionBounds = groceryGroup[0].GetColliderBounds();
			for (int i = 0; i < groceryGroup.Count; i++) {
				collectionBounds.Encapsulate(groceryGroup[i].GetColliderBounds());
			}
			Vector3 groupCenter = collectionBounds.center;
			// The effect is placed at a fixed depth of -4 whatever the groceries' own z.
			groupCenter.z = -4.0f;
			CreateVFX(groupCenter, delay);
		}
		
		// The scan covers the whole bag, not just this group, so no new glow starts while any
		// grocery in the bag is still glowing.
		bool anyGroceryFacesAreOccupied = false;
		for (int i = 0; i < Managers.Game.currentShift.bag.bagData.groceries.Count; i++) {
			if (Managers.Game.currentShift.bag.bagData.groceries[i].owner.doingGlowEffect) {
				anyGroceryFacesAreOccupied = true;
			}
		}
		
		if (!anyGroceryFacesAreOccupied) {
			for (int i = 0; i < groceryGroup.Count; i++) {
				groceryGroup[i].PerformGlowEffect(delay);
			}
		}
			
				
		
		// The clip is loaded by name from SFX_PATH on every trigger.
		Managers.Audio.PlayGroupingBonusSound((AudioClip)Resources.Load(SFX_PATH + triggerAudioClipName), delay);
		AchievementManager.instance.achGameObjectsGrouped.Increment();
		if(Managers.Game.currentShift != null){
			// The overall grouping achievement always counts, but the per-level one is skipped in
			// Endless Rampage.
			if(Managers.Game.currentShift.levelType != LevelType.EndlessRampage){
				AchievementManager.instance.achGameObjectsGroupedLevel.Increment();
			}
		}
		if (!useInNemesis) {
			EventManager.FireEvent(new EventBase(EventKind.EventGroceryGrouping, this));
		}
		else {
			EventManager.FireEvent(new EventBase(EventKind.EventNemesisGrouping, this));
		}
		
		return true;
	}
	
	/// <summary>
	/// Adds the groceries to the used list only, with no score, counters, effects or event, so
	/// later triggers that reuse them are judged by the reuse rule.
	/// </summary>
	public void TriggerSilently(List<BAG_Grocery> groceryGroup)
	{
		usedGroceries.AddRange(groceryGroup);
	}
	
	/// <summary>
	/// Cheap per-grocery checks run first: broken, falling or currently dragged groceries reject
	/// the whole group.
	/// </summary>
	private bool IsGroupingValid(List<BAG_Grocery> groceryGroup)
	{
		for (int i = 0; i < groceryGroup.Count; i++) {
			if (groceryGroup[i].groceryData.isBroken) {
				return false;
			}
			
			if (groceryGroup[i].falling) {
				return false;
			}
			
			if (Managers.GroceryDrag.IsDraggingGrocery() && 
				Managers.GroceryDrag.draggedGrocery == groceryGroup[i]) {
				return false;
			}
		}
		
		// Every grocery's bottom row is compared with that of the first one, so one mismatch
		// rejects the group.
		if (positioning == Positioning.BOTTOM_ALIGNED) {
			int row = Managers.Game.currentShift.grid.GetBottomRow(groceryGroup[0]);
			for (int i = 1; i < groceryGroup.Count; i++) {
				int groceryRow = Managers.Game.currentShift.grid.GetBottomRow(groceryGroup[i]);
				if (groceryRow != row) {
					return false;
				}
			}
		}
		
		// Example: in a group of 3 with 2 already used, the count is 2. A normal level allows this
		// because not all 3 are used, while Endless Rampage rejects any reuse. With 3 of 3 used,
		// the group is rejected everywhere.
		int usedNeededGrouping = 0;
		for (int i = 0; i < groceryGroup.Count; i++) {
			if (usedGroceries.Contains(groceryGroup[i]))
				usedNeededGrouping++;
		}
		if (Managers.Game.currentShift != null) {
			// special rule for endless rampage, because once a grouping is found it should not count again.
			if (Managers.Game.currentShift.levelType == LevelType.EndlessRampage) {
				if (usedNeededGrouping > 0)
					return false;
			}
			else if (usedNeededGrouping == groceryGroup.Count) {
				return false;
			}
		}
		
		if (Managers.Game.currentShift != null && 
			Managers.Game.currentShift.levelType != LevelType.EndlessRampage &&
			Managers.Game.currentShift.levelType != LevelType.Frenzy) {
			// Example: with maxTriggersPerBag 2 and bagTriggerCount 2, the group is rejected until
			// ResetBagTriggerCount runs. maxTriggersPerLevel works the same against
			// levelTriggerCount.
			if ((maxTriggersPerLevel > 0 && levelTriggerCount >= maxTriggersPerLevel) ||
				maxTriggersPerBag > 0 && bagTriggerCount >= maxTriggersPerBag) {
				return false;
			}
		}
		
		return true;
	}
	
	private void ApplyScoreBonus(float delay)
	{
		if (Managers.Game.currentShift != null && Managers.Game.currentShift.scoringRules != null) {
			Managers.Game.currentShift.scoringRules.GroupMade(this, delay);
		}
	}
	
	private void CreateVFX(Vector3 position, float delay)
	{
		if (triggerVFX == null) {
			return;
		}
		// The prefab's own rotation is kept, and the instance is placed at the given position.
		GameObject vfxInstance = Object.Instantiate(triggerVFX, position, triggerVFX.transform.rotation) as GameObject;
		
		string vfxText = string.Empty;
		// The first matching branch wins, and scoreBonus shows only in the default star mode. The
		// bonus fields other than scoreBonus default to 1. Example: with scoreBonus 0 on an
		// Ultimate Bagger level, the text is the label, a line break, then "+1".
		if (scoreBonus > 0 && Managers.Game.currentShift.scoringRules.starMode == StarMode.SCORE) {
			vfxText = string.Format("{0}\n+{1}", triggerVFXTextLocalized, scoreBonus);
		}
		else if (ultimateBaggerBonus > 0 && Managers.Game.currentShift.levelType == LevelType.UltimateBagger) {
			vfxText = string.Format("{0}\n+{1}", triggerVFXTextLocalized, ultimateBaggerBonus);
		}
		else if(endlessRampageBonus > 0 && Managers.Game.currentShift.levelType == LevelType.EndlessRampage){
			// The timed modes add the localized seconds word and "!" after the number.
			vfxText = string.Format("{0}\n+{1} {2}", triggerVFXTextLocalized, endlessRampageBonus, LanguageManager.String_TryGetValue("GamePlay.Scoring.Sec") + "!");
		}
		else if(powerSurgeBonus > 0 && Managers.Game.currentShift.levelType == LevelType.PowerSurge){
			vfxText = string.Format("{0}\n+{1} {2}", triggerVFXTextLocalized, powerSurgeBonus, LanguageManager.String_TryGetValue("GamePlay.Scoring.Sec") + "!");
		}
		else {
			vfxText = string.Format("{0}", triggerVFXTextLocalized);
		}
		// Both components are optional; the prefab may carry either, both or neither.
		SpriteText text = vfxInstance.GetComponentInChildren< SpriteText >();
		if (text != null) {
            text.Text = vfxText;
            text.SetColor(vfxTextColor);
        }
		BAG_TextEffect textEffect = vfxInstance.GetComponentInChildren< BAG_TextEffect >();
		if (textEffect != null) {
            textEffect.effectToPlay = textAnimationType;
            textEffect.PlaySelectedEffect(vfxText, position, vfxMoveDirection, delay, vfxTextScale, vfxTextDuration, true, SpriteText.Anchor_Pos.Middle_Center);
        }
		
		// create particle vfx
		GameObject particleVFX = null; 
		// Valentines theming swaps in the alternate particle prefab from the grouping manager; a
		// null prefab spawns no particles.
		if( BuildSettings.BuildTheming == HVBuildTheming.Valentines )
		{
			particleVFX = Managers.Grouping.valentinesParticleVfx;
		}
		else
		{
			particleVFX = Managers.Grouping.groupParticleVfx;
		}
		if (particleVFX != null) {
			Object.Instantiate(particleVFX, position, particleVFX.transform.rotation);
		}
	}
	
	private IEnumerator StopFaceAnims(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		for(int i = 0; i < usedGroceries.Count; i++)
		{
			usedGroceries[i].groceryAnim.StopAllFaceAnim();
		}
	}
}
