using System.Reflection;
using UnityEngine;

// Runs a level in this process, built by the player's own level tables, for the tests of the game's rules.
static class InGame
{
	// Loads the level afresh: what an earlier test left (objects kept across loads, a parked map, a stopped clock)
	// goes first. Then runs the frames.
	public static void Load(string level, int frames)
	{
		if (Engine.BuildLevel == null)
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("game-rules-").FullName);
			Engine.BuildLevel = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>),
				Assembly.Load("player").GetType("Scenes").GetMethod("Build", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
		}
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			if (t.parent == null)
			{
				UnityEngine.Object.Destroy(t.gameObject);
			}
		}
		Time.timeScale = 1f;
		Application.LoadLevel(level);
		Frames(1 + frames);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
		}
	}
}
