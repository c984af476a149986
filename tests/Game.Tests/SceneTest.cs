using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine: no objects, no saved prefs, the clock at zero.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Engine.Reset();
		LevelEventManager.ClearEvents();
	}

	/// <summary>Builds a scene as its file would hold it, loads it, and runs its first frame.</summary>
	protected static void Load(int index, Action build)
	{
		Engine.RegisterScene(index, build);
		Engine.LoadScene(index);
		Engine.Frame(1f / 30f);
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
	}
}
