using System;
using System.Reflection;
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
		SoundsManager.Sounds = SoundsManager.Musics = true;
		BackHelper.lasPosition = BackHelper.LastPosition.MENU;
		GlobalVariables.lastSelectedCh = 0;
		GlobalVariables.wasRestart = false;
		// The singletons of the last test's scene are gone with it.
		foreach (Type t in typeof(DataManager).Assembly.GetTypes())
		{
			FieldInfo f = t.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
			if (f != null && f.FieldType == t) f.SetValue(null, null);
		}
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
