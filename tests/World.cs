// Test helper: each test starts from a fresh engine world with its own persistent data folder and
// the default build settings; Boot starts the game as the start program does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	protected readonly string dataPath;

	protected World()
	{
		PlayerLoop.Reset();
		ResetGameStatics();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.OpenedURLs.Clear();
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
	}

	private static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = new List<KeyValuePair<FieldInfo, object>>();

	/// <summary>Notes every static field of the game and the plug-in stand-ins as the process starts, before any test runs.</summary>
	[ModuleInitializer]
	internal static void NoteInitialStatics()
	{
		List<Type> types = new List<Type>(typeof(Managers).Assembly.GetTypes());
		// The plug-in stand-ins' static state too; the engine's own is reset by PlayerLoop.Reset.
		types.AddRange(Array.FindAll(typeof(UIButton).Assembly.GetTypes(), t => t.Namespace != "UnityEngine"));
		foreach (Type t in types) {
			if (t.IsGenericTypeDefinition || t.Name.Contains("<")) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
	}

	/// <summary>The static state as a new process has it: each static field set back to its first value (collections as fresh copies).</summary>
	private static void ResetGameStatics()
	{
		foreach (KeyValuePair<FieldInfo, object> kv in initialStatics) kv.Key.SetValue(null, Copy(kv.Value));
		// The Facebook stand-in keeps its session on its one instance.
		Prime31.Facebook.instance = new Prime31.Facebook();
	}

	private static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	public virtual void Dispose()
	{
		PlayerLoop.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	/// <summary>Boots the game and runs until the main menu takes input.</summary>
	protected static void BootToMainMenu()
	{
		Program.Boot();
		Assert.True(PlayerLoop.RunUntil(() => Managers.Game != null && Managers.Game.gameState == GameState.MAIN_MENU && Managers.Game.inputActive, 10f), "the main menu did not open: " + string.Join("\n", PlayerLoop.Errors));
	}

	/// <summary>A reboot as after the process ended: the world goes, the saved files stay.</summary>
	protected static void Restart()
	{
		Application.Quit();
		PlayerLoop.RunFrames(0);
		PlayerLoop.Reset();
		ResetGameStatics();
		BootToMainMenu();
	}

	protected static void Tap(UIButton button)
	{
		POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		button.OnInput(ref ptr);
	}

	protected static void Tap(UIButton3D button)
	{
		POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		button.OnInput(ref ptr);
	}

	protected static void Press(UIButton button)
	{
		POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.PRESS };
		button.OnInput(ref ptr);
	}

	/// <summary>Lets transitions and animations run out.</summary>
	protected static void Settle(float seconds = 3f)
	{
		PlayerLoop.RunFor(seconds);
	}
}
