// Test helper: each test starts from a fresh engine world with its own persistent data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
	protected readonly string dataPath;

	protected World()
	{
		PlayerLoop.Reset();
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = dataPath;
	}

	public virtual void Dispose()
	{
		PlayerLoop.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
