/*
 * Checks start-up three ways. It boots the game in-process to the main menu. It runs the separate
 * Start program as a child process and reads its log and saved profile. It loads a hand-written
 * language list through the data manager.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : World
{
	[Fact]
	public void BootBuildsTheManagersAndEntersTheMainMenu()
	{
		BootToMainMenu();

		Assert.NotNull(Managers.Audio);
		Assert.NotNull(Managers.Gui);
		Assert.NotNull(Managers.EZGUI);
		Assert.NotNull(Managers.GroceryDrag);
		Assert.NotNull(Managers.Grouping);
		Assert.NotNull(Managers.PlayerIO);
		Assert.NotNull(Camera.main);
		Assert.Equal("EN", LanguageManager.language.code);
		// Each test gets a fresh persistent folder, so this first boot counts as one.
		Assert.Equal(1, Managers.Profile.Analytics_BootCount());
		Assert.Equal(9, Managers.Game.shiftPacks.Length);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheStartProgramRunsForTheGivenTimeAndQuitsCleanly()
	{
		string start = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Start.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + start + "\" 3") { RedirectStandardOutput = true, UseShellExecute = false };
		// Points the child's temp folder at this test's folder, where its saved profile is read
		// afterwards.
		info.Environment["TMPDIR"] = dataPath;
		using (Process p = Process.Start(info)) {
			// Reading all output before waiting keeps the child from blocking on a full pipe.
			string log = p.StandardOutput.ReadToEnd();
			p.WaitForExit();

			Assert.Equal(0, p.ExitCode);
			Assert.Contains("GameManager: NONE -> MAIN_MENU", log);
			Assert.DoesNotContain("Exception", log);
		}
		// Quitting saved the profile, boot counted.
		Assert.Contains("analyticsBootCount=i:1", File.ReadAllText(Path.Combine(dataPath, "unity-persistent", "profile0.txt")));
	}

	[Fact]
	public void ALanguageListLineWithAnEmptyFieldStillLoads()
	{
		string root = Resources.root;
		Directory.CreateDirectory(Path.Combine(dataPath, "Localization"));
		// The first line leaves its name field empty and the second leaves its default flag empty.
		File.WriteAllText(Path.Combine(dataPath, "Localization", "Config.txt"), "english::true\nfrench:French:\n");
		Resources.root = dataPath;
		// The finally puts the resource root back even if loading throws, so later lookups use the
		// real files.
		try { DataManager.Init(); } finally { Resources.root = root; }

		LanguageFileData[] files = LanguageManager.Files_Get();
		Assert.True(files[0].isDefault);
		Assert.Equal("French", files[1].languageName);
		Assert.False(files[1].isDefault);
	}
}
