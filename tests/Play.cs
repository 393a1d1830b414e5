// Test helper: a fresh player on the host's scenes, with its own PlayerPrefs and download cache.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class. xUnit creates a new instance per test, so this constructor runs before
/// each one.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		// The folder name includes the process ID, so separate test processes use separate prefs
		// and cache files.
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(folder, "test.prefs"));
		Environment.SetEnvironmentVariable("CACHE_PATH", Path.Combine(folder, "cache"));
		// Clearing CONTENT_URL undoes any value a previous test set.
		Environment.SetEnvironmentVariable("CONTENT_URL", null);
		PlayerPrefs.Reload();
		// Reload then DeleteAll, so each test starts from empty prefs.
		PlayerPrefs.DeleteAll();
		Caching.CleanCache();
		Language.SwitchLanguage("EN");
		Engine.Reset();
		Scenes.Register();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			// Each string goes to the host's command parser in order, e.g. "run 1" or "click
			// Play".
			Program.Command(command);
		}
	}

	protected static GameObject Find(string name)
	{
		return Engine.FindAny(name);
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Engine.FindAny(name).GetComponent<T>();
	}

	protected static bool Active(string name)
	{
		return Engine.FindAny(name).activeInHierarchy;
	}

	protected static string Text(string name)
	{
		return Get<UILabel>(name).text;
	}
}
