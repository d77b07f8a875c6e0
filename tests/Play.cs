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
		game.DebugMenu = false;
		Game.Start();
	}

	protected void Do(params string[] commands)
	{
		foreach (string c in commands) Game.Command(c);
	}

	/// <summary>
	/// What look shows for an object, a value a line.
	/// </summary>
	protected List<string> Values(string name)
	{
		int from = output.Count;
		Game.Command("look");
		List<string> look = output.Skip(from).ToList();
		output.RemoveRange(from, look.Count);
		return look.Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).ToList();
	}

	protected string Shown(string name) { return Values(name).FirstOrDefault(); }

	protected int Logged(string text) { return output.Count(l => l.Contains(text)); }

	protected void NoExceptions()
	{
		Assert.DoesNotContain(output, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	protected static string Level(params string[] rows)
	{
		return string.Join("\n", rows.Select(r => string.Join("  ", r.ToCharArray())));
	}

	/// <summary>
	/// From the splash to a level of a mode's grid (world 1..3 for Puzzle); a custom level takes
	/// the place of the one read from the level file before the scene starts.
	/// </summary>
	protected void Open(string mode, int level = 1, int world = 1, string custom = null, float settle = 2)
	{
		Do("click Play", "wait 1.5", "click " + mode, "wait 1.2");
		if (mode == "Puzzle") Do("click World_" + world, "wait 1.2");
		if (mode != "Survivor") Do("click " + level);
		for (int i = 0; i < 300 && Application.loadedLevelName != mode + "Scene"; i++) Engine.Frame();
		if (custom != null) game.LevelsInWorld[level - 1] = custom;
		Do("wait " + settle);
	}

	protected StrikerController Striker { get { return game.GameplayManager.StrikerController; } }

	protected GameObject Current()
	{
		return new[] { Striker.currentBubbleObj, Striker.nextBubbleObj }.First(b => b.transform.position == Striker.currentBubblePosition.position);
	}

	/// <summary>
	/// Gives the bubble about to be shot a colour or kind, as the striker names the bubbles it makes.
	/// </summary>
	protected void Load(string name) { Current().name = name; }

	protected void Shoot(float x, float y) { Do("tap " + x + " " + y, "wait 1"); }

	protected List<GameObject> Fixed() { return GameObject.FindGameObjectsWithTag("BubbleFixed").ToList(); }
}
