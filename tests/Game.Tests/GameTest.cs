using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts a fresh player: no objects, time at zero, an empty data folder, Android, 1280x720.
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		EngineLoop.Reset();
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		Application.platform = RuntimePlatform.Android;
		Screen.width = 1280;
		Screen.height = 720;
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
