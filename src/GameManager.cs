/*
 * Runs the game's top-level state machine (main menu, pack select, shift select, gameplay,
 * credits, achievements) and holds the shift packs: it loads the pack data, keeps the current pack
 * and the frenzy pack, and loads, resets and unpauses the current shift. SetState leaves the old
 * state and enters the new one; __stateTransitionEnded, when set, is called once a transition ends
 * with the state that was left.
 *
 * Unity would load a scene for the frontend and one for gameplay. Here each state loads its level
 * and places its view: the frontend prefab, or the current shift's level prefab. Achievements show
 * the social dashboard and return to the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class GameManager : MonoBehaviour
{
	const string FRONTEND_LEVEL = "Frontend";
	const string GAMEPLAY_LEVEL = "Gameplay";
	/// <summary>
	/// The build's scene list: a scene's build index is its place here. The first scene holds
	/// Managers, the second the loading screen.
	/// </summary>
	static readonly string[] BUILD_SCENES = { "Start", "Loading", FRONTEND_LEVEL, GAMEPLAY_LEVEL };
	const string FRONTEND_PREFAB = "Frontend/Prefabs/frontend";
	const string PACK_DATA_PREFAB = "Common/Prefabs/pack_data";

	public GameState gameState = GameState.NONE;
	public Action<GameState> __stateTransitionEnded;
	public bool inputActive;

	/// <summary>
	/// Null until LoadShiftPackData has run.
	/// </summary>
	public ShiftPack[] shiftPacks;
	public ShiftPack currentShiftPack;
	public ShiftPack frenzyPack;
	public BAG_BaseMode currentShift;

	GameObject frontend;
	BAG_MainMenu mainMenu;
	BAG_PackSelect packSelect;
	BAG_ShiftSelect shiftSelect;
	BAG_Credits credits;
	bool transitioning;

	void Start()
	{
		if (shiftPacks == null)
		{
			LoadShiftPackData();
		}
		if (gameState == GameState.NONE)
		{
			SetState(GameState.MAIN_MENU);
		}
	}

	/// <summary>
	/// pForce starts the transition even while another one runs.
	/// </summary>
	public void SetState(GameState pNewState, bool pForce = false)
	{
		if (transitioning && !pForce)
		{
			Util.Log("GameManager: ignoring " + pNewState + " during a transition from " + gameState);
			return;
		}
		StartCoroutine(ChangeState(pNewState));
	}

	IEnumerator ChangeState(GameState pNewState)
	{
		transitioning = true;
		inputActive = false;
		GameState fromState = gameState;
		Util.Log("GameManager: " + fromState + " -> " + pNewState);

		if (fromState == GameState.MAIN_MENU && mainMenu != null)
		{
			yield return StartCoroutine(mainMenu.Exit(pNewState));
		}
		else if (fromState == GameState.PACK_SELECT && packSelect != null)
		{
			yield return StartCoroutine(packSelect.Exit(pNewState));
		}
		else if (fromState == GameState.SHIFT_SELECT && shiftSelect != null)
		{
			yield return StartCoroutine(shiftSelect.Exit(pNewState));
		}

		EnterState(pNewState);
		if (pNewState == GameState.ACHIEVEMENTS)
		{
			SocialGamingManager.Achievements_Show();
			fromState = pNewState;
			pNewState = GameState.MAIN_MENU;
			EnterState(pNewState);
		}

		if (pNewState == GameState.GAMEPLAY)
		{
			LoadCurrentShift();
		}
		else
		{
			if (frontend == null)
			{
				Application.LoadLevel(Array.IndexOf(BUILD_SCENES, FRONTEND_LEVEL));
				frontend = Instantiate(Resources.Load(FRONTEND_PREFAB)) as GameObject;
				mainMenu = frontend.GetComponentInChildren<BAG_MainMenu>();
				packSelect = frontend.GetComponentInChildren<BAG_PackSelect>();
				shiftSelect = frontend.GetComponentInChildren<BAG_ShiftSelect>();
				credits = frontend.GetComponentInChildren<BAG_Credits>();
				// The screens' Start runs before they are entered.
				yield return null;
			}
			if (pNewState == GameState.MAIN_MENU)
			{
				yield return StartCoroutine(mainMenu.Enter(fromState));
			}
			else if (pNewState == GameState.PACK_SELECT)
			{
				yield return StartCoroutine(packSelect.Enter(fromState));
			}
			else if (pNewState == GameState.SHIFT_SELECT)
			{
				yield return StartCoroutine(shiftSelect.Enter(fromState));
			}
			else
			{
				yield return StartCoroutine(credits.Enter(fromState));
			}
		}

		transitioning = false;
		if (__stateTransitionEnded != null)
		{
			Action<GameState> ended = __stateTransitionEnded;
			__stateTransitionEnded = null;
			ended(fromState);
		}
	}

	void EnterState(GameState pState)
	{
		gameState = pState;
		EventManager.FireEvent(new EventBase(EventKind.EventGameStateChanged, pState));
	}

	/// <summary>
	/// A fresh gameplay level holding the current shift's level prefab.
	/// </summary>
	void LoadCurrentShift()
	{
		ShiftData shift = currentShiftPack.shifts[currentShiftPack.currentShiftIndex];
		Application.LoadLevel(Array.IndexOf(BUILD_SCENES, GAMEPLAY_LEVEL));
		frontend = null;
		currentShift = null;
		GameObject levelPrefab = Resources.Load(shift.levelPrefab) as GameObject;
		if (levelPrefab == null)
		{
			Debug.LogError("GameManager: no level prefab at " + shift.levelPrefab);
			return;
		}
		GameObject level = Instantiate(levelPrefab) as GameObject;
		currentShift = level.GetComponentInChildren<BAG_BaseMode>();
	}

	/// <summary>
	/// Builds the packs from the pack data: each PackData's text file gives the pack's id, unlock
	/// rules and shifts, and each shift's progress is read from the profile.
	/// </summary>
	public void LoadShiftPackData()
	{
		BAG_PackSelectDataProvider data = (Resources.Load(PACK_DATA_PREFAB) as GameObject).GetComponent<BAG_PackSelectDataProvider>();
		shiftPacks = new ShiftPack[data.shiftPacks.Length];
		for (int i = 0; i < shiftPacks.Length; i++)
		{
			shiftPacks[i] = CreateShiftPack(data.shiftPacks[i]);
		}
		frenzyPack = CreateShiftPack(data.frenzyPack);
	}

	ShiftPack CreateShiftPack(PackData pData)
	{
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(pData.packTextFile.text);
		ShiftPack pack = new ShiftPack();
		pack.id = (int)(long)json["id"];
		pack.packName = pData.name;
		pack.starsToUnlock = (int)(long)json["starsToUnlock"];
		pack.medalsToUnlock = (int)(long)json["medalsToUnlock"];
		pack.iapOnly = (bool)json["iapOnly"];
		pack.lite = (bool)json["lite"];
		pack.unlockMessage = pData.unlockMessage;
		pack.rowUnlockIconPrefabs = pData.rowUnlockIconPrefabs;
		pack.rowUnlockMessages = pData.rowUnlockMessages;
		pack.packArtPrefab = pData.packArtPrefab;
		pack.packIconPrefab = pData.packIconPrefab;
		pack.packTypePrefab = pData.packTypePrefab;

		List<object> shifts = (List<object>)json["shifts"];
		int rows = (shifts.Count + ShiftPack.SHIFTS_PER_ROW - 1) / ShiftPack.SHIFTS_PER_ROW;
		pack.rowLockedStars = ReadRows(json, "rowStars", rows);
		pack.rowLockedMedals = ReadRows(json, "rowMedals", rows);
		pack.shifts = new List<ShiftData>();
		for (int i = 0; i < shifts.Count; i++)
		{
			Dictionary<string, object> s = (Dictionary<string, object>)shifts[i];
			ShiftData shift = new ShiftData();
			shift.shiftPack = pack;
			shift.index = i;
			shift.name = (string)s["name"];
			shift.levelPrefab = (string)s["level"];
			shift.iapOnly = s.ContainsKey("iapOnly") && (bool)s["iapOnly"];
			shift.lite = !s.ContainsKey("lite") || (bool)s["lite"];
			shift.starsToUnlock = pack.rowLockedStars[i / ShiftPack.SHIFTS_PER_ROW];
			shift.medalsToUnlock = pack.rowLockedMedals[i / ShiftPack.SHIFTS_PER_ROW];
			Managers.Profile.LoadShiftData(shift);
			pack.shifts.Add(shift);
		}
		return pack;
	}

	static int[] ReadRows(Dictionary<string, object> pJson, string pKey, int pRows)
	{
		int[] values = new int[pRows];
		if (pJson.ContainsKey(pKey))
		{
			List<object> list = (List<object>)pJson[pKey];
			for (int i = 0; i < pRows && i < list.Count; i++)
			{
				values[i] = (int)(long)list[i];
			}
		}
		return values;
	}

	public ShiftPack GetShiftPackFromID(int pPackId)
	{
		if (frenzyPack != null && frenzyPack.id == pPackId)
		{
			return frenzyPack;
		}
		for (int i = 0; i < shiftPacks.Length; i++)
		{
			if (shiftPacks[i].id == pPackId)
			{
				return shiftPacks[i];
			}
		}
		return null;
	}

	public void LoadShift(int pShiftIndex)
	{
		currentShiftPack.currentShiftIndex = pShiftIndex;
		SetState(GameState.GAMEPLAY, true);
	}

	/// <summary>
	/// Plays the current shift again from the start.
	/// </summary>
	public void ResetLevel()
	{
		LoadShift(currentShiftPack.currentShiftIndex);
	}

	public void UnpauseGame()
	{
		Time.timeScale = 1f;
		EventManager.FireEvent(new EventBase(EventKind.EventGamePaused, false));
	}
}
