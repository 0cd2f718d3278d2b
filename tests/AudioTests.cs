using UnityEngine;
using Xunit;

public class AudioTests : Shifts
{
	/// <summary>The audio manager's source that is playing the clip, if one is.</summary>
	static AudioSource Playing(string clipName)
	{
		foreach (AudioSource s in Managers.Audio.GetComponentsInChildren<AudioSource>()) {
			if (s.clip != null && s.clip.name == clipName && s.isPlaying) return s;
		}
		return null;
	}

	[Fact]
	public void ShiftMusicPlaysItsSequenceAndChangesWithTheShiftAndMuteHolds()
	{
		StartShift(1, 0);
		// The standard sequence goes from clip to clip (a blank clip lasts a second) and loops.
		Assert.True(PlayerLoop.RunUntil(() => Playing("mus_standard2") != null, 3f));
		Assert.True(PlayerLoop.RunUntil(() => Playing("mus_standard1") != null, 3f));

		// Muted as the options' sound toggle does it, the next shift's music takes over muted, and no sound plays.
		Managers.Audio.Mute(true);
		Managers.Game.currentShiftPack = Managers.Game.GetShiftPackFromID(3);
		Managers.Game.LoadShift(0);
		Assert.True(PlayerLoop.RunUntil(() => Playing("mus_puzzle") != null, 5f));
		Settle(1f);
		Assert.True(Playing("mus_puzzle").mute);
		Assert.Null(Playing("mus_standard1"));
		Assert.Null(Playing("mus_standard2"));
		Assert.Equal(-1, Managers.Audio.PlaySound((AudioClip)ResourceManager.commonBundle.RetrieveAsset("sfx_popup_appear")));
	}

	[Fact]
	public void TheBagCheckSoundPausesWithTheGameAndResumes()
	{
		StartShift(1, 1);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 3, 0);
		Assert.True(PlayerLoop.RunUntil(() => BAG_HUD.instance.bagButton.button.controlIsEnabled, 2f));
		Tap(BAG_HUD.instance.bagButton.button);
		PlayerLoop.Frame();
		AudioSource sound = Playing("sfx_baggingMode");
		Assert.NotNull(sound);

		// Paused longer than the clip lasts, it keeps its place and goes on when play resumes.
		Tap(BAG_HUD.instance.pauseButton);
		Settle(2f);
		Assert.False(sound.isPlaying);
		Assert.Equal("sfx_baggingMode", sound.clip.name);
		Tap(GameObject.Find("ResumeButton").GetComponent<UIButton>());
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void MusicStartedWhileAFadeOutRunsKeepsPlaying()
	{
		BootToMainMenu();
		Managers.Audio.StopMusic(1f);
		Managers.Audio.PlayMusic((AudioClip)ResourceManager.rampageBundle.RetrieveAsset("mus_rampage"));
		Settle(2f);
		Assert.NotNull(Playing("mus_rampage"));
	}

	[Fact]
	public void EffectsPlayAtTheEffectsVolumeAndALevelLoadFreesAPausedOnesSlot()
	{
		BootToMainMenu();
		Settings.Audio.sfxVolume = 0.5f;
		Managers.Audio.Mute(false);
		AudioClip swipe = (AudioClip)ResourceManager.commonBundle.RetrieveAsset("sfx_packs_swipe");
		Managers.Audio.PauseSound(Managers.Audio.PlaySound(swipe, false, true));
		Managers.Game.currentShiftPack = Managers.Game.GetShiftPackFromID(1);
		Managers.Game.LoadShift(0);
		Settle(2f);

		// Every slot of the pool takes a sound again.
		for (int i = 0; i < 10; i++) Assert.NotEqual(-1, Managers.Audio.PlaySound(swipe, false, true));
		Assert.Equal(0.5f, Playing("sfx_packs_swipe").volume);
	}
}
