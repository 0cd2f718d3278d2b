/*
 * The shift select screen: the current pack's shifts in rows of ShiftPack.SHIFTS_PER_ROW, each with
 * its number and the stars and medals the player holds for it; a locked shift shows the stars or
 * medals it still needs. Tapping an unlocked shift loads it; back returns to pack select.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BAG_ShiftSelect : MonoBehaviour
{
	public UIPanelManager frontendPanelManager;
	public UIPanel backButtonPanel;
	public UIButton backButton;
	
	// A shift's button: a UIButton3D with the children Number (SpriteText), Stars (a Sprite a star),
	// Medals (BAG_MedalsUI) and Lock (Count, StarIcon, MedalIcon)
	public GameObject shiftButtonPrefab;
	public Transform shiftParent;
	public Vector2 shiftSpacing = new Vector2(1.6f, 2f);
	
	private List<GameObject> shiftButtons = new List<GameObject>();
	
	
	void Start()
	{
		backButton.SetInputDelegate(BackButtonDelegate);
	}
	
	
	public IEnumerator Enter(GameState fromState)
	{
		frontendPanelManager.BringInImmediate(MenuPanels.ShiftSelectPanel);
		
		if (fromState == GameState.PACK_SELECT)
		{
			StartCoroutine(Managers.Gui.FadeIn(1.0f));
		}
		
		CreateShiftButtons(Managers.Game.currentShiftPack);
		
		backButtonPanel.BringIn();
		
		AnalyticsManager.State_Set(AnalyticsManager.AnalyticsState.LevelSelect);
		
		// Android OS button callbacks
		DeviceManager.Android_Buttons_Set(
			delegate()
		{
			GoTo_PackSelect();
		}, null, null);
		
		Managers.Game.inputActive = true;
		
		yield break;
	}
	
	
	public IEnumerator Exit(GameState toState)
	{
		backButtonPanel.Dismiss();
		
		if (toState == GameState.PACK_SELECT)
		{
			yield return StartCoroutine(Managers.Gui.FadeOut(0.5f, Color.black));
		}
		
		frontendPanelManager.DismissImmediate();
	}
	
	
	void CreateShiftButtons(ShiftPack pPack)
	{
		foreach (GameObject button in shiftButtons)
		{
			Destroy(button);
		}
		shiftButtons.Clear();
		
		for (int i = 0; i < pPack.shifts.Count; i++)
		{
			GameObject button = Instantiate(shiftButtonPrefab) as GameObject;
			button.transform.parent = shiftParent;
			button.transform.localPosition = new Vector3(
				(i % ShiftPack.SHIFTS_PER_ROW - (ShiftPack.SHIFTS_PER_ROW - 1) * 0.5f) * shiftSpacing.x,
				-(i / ShiftPack.SHIFTS_PER_ROW) * shiftSpacing.y, 0f);
			SetupShiftButton(button, pPack, i);
			shiftButtons.Add(button);
		}
	}
	
	
	void SetupShiftButton(GameObject pButton, ShiftPack pPack, int pShiftIndex)
	{
		ShiftData shift = pPack.shifts[pShiftIndex];
		
		pButton.GetComponent<UIButton3D>().SetInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				ShiftButtonTapped(pShiftIndex);
			}
		});
		
		pButton.transform.Find("Number").GetComponent<SpriteText>().Text = (pShiftIndex + 1).ToString();
		
		Transform stars = pButton.transform.Find("Stars");
		for (int i = 0; i < stars.childCount; i++)
		{
			stars.GetChild(i).GetComponent<Sprite>().Hide(i >= shift.starsEarned);
		}
		pButton.GetComponentInChildren<BAG_MedalsUI>().Setup(shift);
		
		// What a locked shift still needs
		Transform padlock = pButton.transform.Find("Lock");
		bool locked = !pPack.IsShiftUnlocked(pShiftIndex);
		padlock.gameObject.SetActive(locked);
		if (locked)
		{
			int starsToGo = shift.starsToUnlock - Managers.Profile.GetTotalStarsEarned();
			int medalsToGo = shift.medalsToUnlock - Managers.Profile.GetTotalMedalsEarned();
			bool needsMedals = starsToGo <= 0 && medalsToGo > 0;
			padlock.Find("Count").GetComponent<SpriteText>().Text = needsMedals ? medalsToGo.ToString() : starsToGo > 0 ? starsToGo.ToString() : string.Empty;
			padlock.Find("StarIcon").GetComponent<PackedSprite>().Hide(starsToGo <= 0);
			padlock.Find("MedalIcon").GetComponent<PackedSprite>().Hide(!needsMedals);
		}
	}
	
	
	void ShiftButtonTapped(int pShiftIndex)
	{
		if (Managers.Game.inputActive && Managers.Game.currentShiftPack.IsShiftUnlocked(pShiftIndex))
		{
			Managers.Game.inputActive = false;
			Managers.Gui.PlayForwardButtonPress();
			Managers.Game.LoadShift(pShiftIndex);
		}
	}
	
	
	public void BackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (Managers.Game.inputActive)
			{
				Managers.Game.inputActive = false;
				GoTo_PackSelect();
			}
		}
	}
	
	
	void GoTo_PackSelect()
	{
		Managers.Gui.PlayBackwardButtonPress();
		Managers.Game.SetState(GameState.PACK_SELECT);
	}
}
