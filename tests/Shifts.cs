// Test helper: plays shifts as the player would, with touches through Input and taps through OnInput.
using System;
using UnityEngine;
using Xunit;

public abstract class Shifts : Screens
{
	protected static BAG_BaseMode Shift { get { return Managers.Game.currentShift; } }

	/// <summary>Boots, loads the pack's shift and taps Play on its intro card.</summary>
	protected static void StartShift(int packId, int shiftIndex)
	{
		BootToMainMenu();
		Managers.Game.currentShiftPack = Managers.Game.GetShiftPackFromID(packId);
		Managers.Game.LoadShift(shiftIndex);
		PlayFromTheIntro();
	}

	/// <summary>Taps the intro card's play once it shows, and runs until the shift starts.</summary>
	protected static void PlayFromTheIntro()
	{
		BAG_Intro intro = null;
		Assert.True(PlayerLoop.RunUntil(() => (intro = (BAG_Intro)UnityEngine.Object.FindObjectOfType(typeof(BAG_Intro))) != null && Managers.Game.inputActive, 10f), "no intro card");
		Tap(intro.playButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift.gameplayState == GameplayState.PLACEMENT, 10f), "the shift did not start");
	}

	/// <summary>The next grocery that is on the belt (other than the one left there), waiting for it.</summary>
	protected static BAG_Grocery NextOnBelt(BAG_Grocery leftOnBelt = null)
	{
		BAG_Grocery found = null;
		Assert.True(PlayerLoop.RunUntil(() => (found = OnBelt(leftOnBelt)) != null, 20f), "no grocery came");
		return found;
	}

	private static BAG_Grocery OnBelt(BAG_Grocery leftOnBelt)
	{
		foreach (BAG_Grocery g in (BAG_Grocery[])UnityEngine.Object.FindObjectsOfType(typeof(BAG_Grocery))) {
			if (g.state == GroceryState.CONVEYOR && g != leftOnBelt) return g;
		}
		return null;
	}

	private static Vector2 Screen(Vector3 world)
	{
		return Camera.main.WorldToScreenPoint(world);
	}

	private static void Touch(TouchPhase phase, Vector3 world)
	{
		Input.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = phase, position = Screen(world) });
		PlayerLoop.Frame();
	}

	/// <summary>Drags the grocery so that its shape's lower-left lands on the grid cell, turned by the given quarter turns (a second finger's tap each), and waits until it rests.</summary>
	protected static void Bag(BAG_Grocery g, int cellX, int cellY, int quarterTurns = 0)
	{
		Touch(TouchPhase.Began, g._transform.position);
		for (int i = 0; i < quarterTurns; i++) {
			Vector2 held = Screen(g._transform.position);
			Input.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Stationary, position = held },
				new UnityEngine.Touch { fingerId = 1, phase = TouchPhase.Began, position = Vector2.zero });
			PlayerLoop.Frame();
		}
		Vector3 origin = Shift.grid.transform.position;
		Vector3 target = origin + new Vector3(cellX + g.groceryData.GetShapeWidth() / 2f, cellY + g.groceryData.GetShapeHeight() / 2f, 0);
		Touch(TouchPhase.Moved, target);
		Touch(TouchPhase.Ended, target);
		Assert.True(PlayerLoop.RunUntil(() => g == null || g.state == GroceryState.BAGGED, 10f), "the grocery did not come to rest");
	}

	/// <summary>The value the results card's tally shows.</summary>
	protected static string TallyShown(BAG_Results results)
	{
		foreach (SpriteText label in results.GetComponentsInChildren<SpriteText>(true)) {
			if (label.name.Contains("ScoreLabel")) return label.Text;
		}
		return null;
	}

	/// <summary>Runs until the results card has shown its buttons.</summary>
	protected static BAG_Results WaitForResults()
	{
		// The card shows a frame after it is placed; its buttons wake once its tally and medals are shown.
		Assert.True(PlayerLoop.RunUntil(() => Shift.resultsPanel != null, 60f), "no results");
		PlayerLoop.RunFrames(2);
		// A touch lifted from the screen skips the tally, which counts on the wall clock.
		Input.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(10, 10) });
		PlayerLoop.RunFrames(2);
		Assert.True(PlayerLoop.RunUntil(() => Shift.resultsPanel.replayButton.controlIsEnabled, 30f), "the results did not finish");
		return Shift.resultsPanel;
	}
}
