/*
 * How a shift scores: the star mode its star goal counts in, what a grouping and a time bonus are
 * worth, and the text effects that show them. Each mode adds its own hooks subclass unless the
 * shift's object already carries scoring rules; a level that carries them sets starMode there,
 * otherwise the hooks class gives its own default.
 *
 * The rules keep the star goal's goalValue, by star mode:
 * - SCORE: pointsPerGrocery for each unbroken grocery of a checked bag, plus grouping and combo
 *   bonuses;
 * - SAVE: the unbroken groceries of each checked bag;
 * - DESTROY: the groceries broken;
 * - TIME: the seconds spent in placement (lower is better).
 * A grouping pays the bonus its text shows (Group.CreateVFX, first match wins): scoreBonus points
 * in SCORE, else ultimateBaggerBonus on goalValue in an Ultimate Bagger shift, else seconds on the
 * time limit in Endless Rampage and Power Surge shifts.
 *
 * A combo is a run of placed groceries that each made a grouping; a placement that makes none, or
 * the time running out (EndCombo), ends it. From the second grouping placement of a run on, the
 * combo shows over the bag and, in SCORE, earns comboBonus for each placement after the first.
 */
using System.Collections;
using UnityEngine;

public class BAG_BaseScoringRules : MonoBehaviour
{
	private const string TEXT_VFX_PATH = "Gameplay/Prefabs/vfx_text";
	private const float TIME_BONUS_DURATION = 1.0f;
	/// <summary>
	/// Where bag effects show: above the bag, in front of the groceries.
	/// </summary>
	private static readonly Vector3 BAG_VFX_OFFSET = new Vector3(0.0f, 6.0f, -4.0f);
	
	public StarMode starMode;
	public int pointsPerGrocery = 10;
	public int comboBonus = 25;
	
	private bool groupedSincePlacement;
	private int comboLength;
	
	#region MonoBehaviour
	
	void OnEnable()
	{
		EventManager.AddListener(OnGroceryAdded, EventKind.EventGroceryAdded);
		EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.AddListener(OnBagCheckFinished, EventKind.EventBagCheckFinished);
	}
	
	void OnDisable()
	{
		EventManager.RemoveListener(OnGroceryAdded, EventKind.EventGroceryAdded);
		EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.RemoveListener(OnBagCheckFinished, EventKind.EventBagCheckFinished);
	}
	
	void Update()
	{
		if (starMode == StarMode.TIME && Managers.Game.currentShift.gameplayState == GameplayState.PLACEMENT) {
			Managers.Game.currentShift.starGoal.goalValue += Time.deltaTime;
		}
	}
	
	#endregion
	
	#region Events
	
	void OnGroceryAdded(EventBase evt)
	{
		if (!groupedSincePlacement) {
			EndCombo();
		}
		groupedSincePlacement = false;
	}
	
	void OnGroceryBroken(EventBase evt)
	{
		if (starMode == StarMode.DESTROY) {
			Managers.Game.currentShift.starGoal.goalValue++;
		}
	}
	
	/// <summary>
	/// A checked bag's groceries count once, before the next bag can take any.
	/// </summary>
	void OnBagCheckFinished(EventBase evt)
	{
		BagData bagData = (BagData) evt.userInfo;
		int saved = 0;
		for (int i = 0; i < bagData.groceries.Count; i++) {
			if (!bagData.groceries[i].isBroken) {
				saved++;
			}
		}
		
		if (starMode == StarMode.SAVE) {
			Managers.Game.currentShift.starGoal.goalValue += saved;
		}
		else if (starMode == StarMode.SCORE) {
			Managers.Game.currentShift.starGoal.goalValue += saved * pointsPerGrocery;
			ShowBagVFX(saved * pointsPerGrocery, string.Empty, 0.0f);
		}
	}
	
	#endregion
	
	#region Scoring
	
	/// <summary>
	/// Pays the grouping after the delay its effects wait for. A nemesis grouping is no bonus and
	/// no combo.
	/// </summary>
	public virtual void GroupMade(Group group, float delay)
	{
		if (!group.useInNemesis && !groupedSincePlacement) {
			groupedSincePlacement = true;
			comboLength++;
			if (comboLength > 1) {
				int points = starMode == StarMode.SCORE ? comboBonus * (comboLength - 1) : 0;
				Managers.Game.currentShift.starGoal.goalValue += points;
				ShowBagVFX(points, string.Format("{0} x{1}!", LanguageManager.String_TryGetValue("GamePlay.Scoring.Combo"), comboLength), delay);
			}
		}
		StartCoroutine(PayGroupBonus(group, delay));
	}
	
	IEnumerator PayGroupBonus(Group group, float delay)
	{
		if (delay > 0.0f) {
			yield return new WaitForSeconds(delay);
		}
		BAG_BaseMode shift = Managers.Game.currentShift;
		if (group.scoreBonus > 0 && starMode == StarMode.SCORE) {
			shift.starGoal.goalValue += group.scoreBonus;
		}
		else if (group.ultimateBaggerBonus > 0 && shift.levelType == LevelType.UltimateBagger) {
			shift.starGoal.goalValue += group.ultimateBaggerBonus;
		}
		else if (group.endlessRampageBonus > 0 && shift.levelType == LevelType.EndlessRampage) {
			ApplyTimeBonus(group.endlessRampageBonus, true);
		}
		else if (group.powerSurgeBonus > 0 && shift.levelType == LevelType.PowerSurge) {
			ApplyTimeBonus(group.powerSurgeBonus, true);
		}
	}
	
	/// <summary>
	/// Adds seconds to the shift's time limit, counting them up on its timer bar when showVFX is
	/// set and the bar is shown.
	/// </summary>
	public virtual void ApplyTimeBonus(float seconds, bool showVFX)
	{
		BAG_GoalTimeLimit timeLimit = FindObjectOfType(typeof(BAG_GoalTimeLimit)) as BAG_GoalTimeLimit;
		if (timeLimit == null) {
			return;
		}
		if (showVFX && timeLimit.showTimer) {
			StartCoroutine(timeLimit.TimeBonusVFX(seconds, TIME_BONUS_DURATION, 0.0f));
		}
		else {
			timeLimit.AddTime(seconds);
		}
	}
	
	/// <summary>
	/// Ends the running combo; the next grouping starts a new one.
	/// </summary>
	public virtual void EndCombo()
	{
		comboLength = 0;
		groupedSincePlacement = false;
	}
	
	#endregion
	
	#region Effects
	
	/// <summary>
	/// Shows the text, with "+score" under it when score is above 0, over the current bag (or the
	/// middle of the screen when there is none).
	/// </summary>
	public virtual void ShowBagVFX(int score, string text, float delay)
	{
		if (score > 0) {
			text = (text == string.Empty ? "+" : text + "\n+") + score.ToString("N0");
		}
		if (text == string.Empty) {
			return;
		}
		Vector3 position = Camera.main.transform.position;
		position.z = BAG_VFX_OFFSET.z;
		if (Managers.Game.currentShift.bag != null) {
			position = Managers.Game.currentShift.bag.transform.position + BAG_VFX_OFFSET;
		}
		ShowTextVFX(Camera.main.WorldToViewportPoint(position), text, TextEffect.RotateScaleIn, Color.white, 1.0f, 1.5f, delay);
	}
	
	/// <summary>
	/// Shows text at a viewport position with the given effect and returns the effect, which
	/// destroys itself when done.
	/// </summary>
	public virtual BAG_TextEffect ShowTextVFX(Vector3 viewportPos, string text, TextEffect effect, Color color, float scale, float duration, float delay)
	{
		Vector3 position = Camera.main.ViewportToWorldPoint(viewportPos);
		GameObject prefab = (GameObject) Resources.Load(TEXT_VFX_PATH);
		GameObject vfx = Instantiate(prefab, position, prefab.transform.rotation) as GameObject;
		
		SpriteText label = vfx.GetComponentInChildren<SpriteText>();
		if (label != null) {
			label.SetColor(color);
		}
		BAG_TextEffect textEffect = vfx.GetComponentInChildren<BAG_TextEffect>();
		textEffect.effectToPlay = effect;
		textEffect.PlaySelectedEffect(text, position, Vector3.up, delay, scale, duration, true, SpriteText.Anchor_Pos.Middle_Center);
		return textEffect;
	}
	
	#endregion
}
