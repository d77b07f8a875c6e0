using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host afresh for each test, with a clean PlayerPrefs file, and drives it with the
/// commands a player types.
/// </summary>
public abstract class Play
{
	protected readonly List<string> output = new List<string>();
	protected GameManager game = GameManager.Instance;

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Game.Print = output.Add;
		UnityEngine.Random.seed = 7;
		game.menuState = Structs.MenuState.SplashMenu;
		Game.Start();
	}

	protected void Do(params string[] commands)
	{
		foreach (string c in commands) Game.Command(c);
	}

	/// <summary>
	/// What look shows, a line each.
	/// </summary>
	protected List<string> Look()
	{
		int from = output.Count;
		Game.Command("look");
		return output.Skip(from).ToList();
	}

	protected string Shown(string name)
	{
		return Look().Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();
	}

	protected void NoExceptions()
	{
		Assert.DoesNotContain(output, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	/// <summary>
	/// From the splash to a level of a mode's grid (world 1..3 for Puzzle).
	/// </summary>
	protected void Open(string mode, int level, int world = 1)
	{
		Do("click Play", "wait 1.5", "click " + mode, "wait 1.2");
		if (mode == "Puzzle") Do("click World_" + world, "wait 1.2");
		Do("click " + level, "wait 2.5");
	}
}
