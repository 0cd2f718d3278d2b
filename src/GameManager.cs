/*
 * Runs the game's top-level state machine (main menu, pack select, shift select, gameplay,
 * credits, achievements) and holds the shift packs: it loads the pack data, keeps the current pack
 * and the frenzy pack, and loads, resets and unpauses the current shift. SetState leaves the old
 * state and enters the new one; __stateTransitionEnded, when set, is called once a transition ends
 * with the state that was left.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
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

	/// <summary>
	/// pForce makes the state be entered again even when it is the current one.
	/// </summary>
	public void SetState(GameState pNewState, bool pForce = false)
	{
	}

	public void LoadShiftPackData()
	{
	}

	public ShiftPack GetShiftPackFromID(int pPackId)
	{
		return null;
	}

	public void LoadShift(int pShiftIndex)
	{
	}

	public void ResetLevel()
	{
	}

	public void UnpauseGame()
	{
	}
}
