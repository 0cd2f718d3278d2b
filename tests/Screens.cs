// Test helper: the frontend's screens and their controls, as a player reaches them.
using UnityEngine;
using Xunit;

public abstract class Screens : World
{
	protected static BAG_MainMenu Menu { get { return (BAG_MainMenu)Object.FindObjectOfType(typeof(BAG_MainMenu)); } }
	protected static BAG_PackSelect PackSelect { get { return (BAG_PackSelect)Object.FindObjectOfType(typeof(BAG_PackSelect)); } }
	protected static BAG_ShiftSelect ShiftSelect { get { return (BAG_ShiftSelect)Object.FindObjectOfType(typeof(BAG_ShiftSelect)); } }
	protected static BAG_Credits Credits { get { return (BAG_Credits)Object.FindObjectOfType(typeof(BAG_Credits)); } }
	protected static BAG_Options Options { get { return Menu.optionsScript; } }

	/// <summary>Runs until the state is entered and takes input, then one frame more (the transition's end).</summary>
	protected static void WaitForState(GameState state)
	{
		Assert.True(PlayerLoop.RunUntil(() => Managers.Game.gameState == state && Managers.Game.inputActive, 10f), "did not reach " + state);
		PlayerLoop.Frame();
	}

	protected static void OpenPackSelect()
	{
		BootToMainMenu();
		Tap(Menu.playButton);
		Tap(Menu.classicButton);
		WaitForState(GameState.PACK_SELECT);
	}

	/// <summary>The carousel's item for the pack, swiped to the centre.</summary>
	protected static PackSelectIcon SwipeTo(int packId)
	{
		PackSelectIcon[] icons = (PackSelectIcon[])Object.FindObjectsOfType(typeof(PackSelectIcon));
		for (int i = 0; i < icons.Length; i++) {
			if (icons[i].GetPack() != null && icons[i].GetPack().id == packId) {
				PackSelect.packSelectScrollList.ScrollToItem(i, 0f);
				return icons[i];
			}
		}
		return null;
	}

	/// <summary>The shift select's button for the shift.</summary>
	protected static Transform ShiftButton(int index)
	{
		return ShiftSelect.shiftParent.GetChild(index);
	}

	/// <summary>A button the options fan made from one of its prefabs.</summary>
	protected static UIButton OptionsButton(string prefabName)
	{
		foreach (UIButton b in Options.GetComponentsInChildren<UIButton>(true)) {
			if (b.name == prefabName + "(Clone)") return b;
		}
		return null;
	}
}
