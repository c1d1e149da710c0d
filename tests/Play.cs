using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the player with its own PlayerPrefs file and keeps what it prints.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.GetTempFileName();

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Host.Err = output;
	}

	protected void Start(int width = 640, int height = 1136)
	{
		Game.Start(width, height, output);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) Game.Execute(command, output);
		return output.ToString().Substring(from);
	}

	protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	protected static gamemanager GM => Find<gamemanager>();
	protected static profiler Profile => Find<profiler>();
	protected static float Alpha(string name) => GameObject.Find(name).GetComponent<Renderer>().material.color.a;

	/// <summary>Writes a played profile (settings on, tutorial done), then the given keys and values, to the prefs file.</summary>
	protected void Store(params object[] keyValues)
	{
		Host.Reset();
		var all = new object[] { "FirstGame", "false", "ScoreCleared", "true", "Sound", "true", "Music", "true", "Voice", "true",
			"Bloom", "true", "Unlocked", "false", "AppTurboUnlock", "false" }.Concat(keyValues).ToArray();
		for (int i = 0; i < all.Length; i += 2)
			if (all[i + 1] is int n) PlayerPrefs.SetInt((string)all[i], n); else PlayerPrefs.SetString((string)all[i], (string)all[i + 1]);
		PlayerPrefs.Save();
	}

	/// <summary>Starts Main and taps start; Gameplay has just loaded and built its stones.</summary>
	protected gamemanager Enter()
	{
		Start();
		Run("wait 1.1", "tap start", "wait 1.2");
		Assert.Equal("Gameplay", Application.loadedLevelName);
		return GM;
	}

	/// <summary>A stored played profile, then a round up to its go.</summary>
	protected gamemanager Round(params object[] keyValues)
	{
		Store(keyValues);
		gamemanager gm = Enter();
		Run("wait 1.6");
		return gm;
	}

	/// <summary>The stones of the round that are at rest, by colour.</summary>
	protected static List<stones> Resting(int color) => GM.stonesInGame
		.Select(s => s.GetComponent<stones>())
		.Where(s => s.gameObject.activeSelf && s.tag == "stone" && !s.Falling && !s.Selected && s.StoneColor == color).ToList();

	/// <summary>A colour with at least n resting stones.</summary>
	protected static int ColorOf(int n) => Enumerable.Range(0, 7).First(c => Resting(c).Count >= n);

	/// <summary>Presses on the first stone, drags over the others, releases; returns what that printed.</summary>
	protected string Select(params stones[] picked) => Run(picked
		.Select((s, i) => FormattableString.Invariant($"{(i == 0 ? "press" : "drag")} {s.transform.position.x} {s.transform.position.y}"))
		.Append("release").ToArray());

	/// <summary>Selects four resting stones of one colour (and waits for them to clear).</summary>
	protected stones[] ClearFour()
	{
		stones[] four = Resting(ColorOf(4)).Take(4).ToArray();
		Select(four);
		Run("wait 0.2");
		return four;
	}

	/// <summary>Waits up to 20 s for that scene; returns what was printed meanwhile.</summary>
	protected string WaitFor(string scene)
	{
		string seen = "";
		for (int i = 0; i < 40 && Application.loadedLevelName != scene; i++) seen += Run("wait 0.5");
		return seen;
	}

	/// <summary>Pauses once the pause button is armed, taps exit and waits for Results.</summary>
	protected string Exit() => Run("wait 1.5", "tap pause", "wait 1", "tap exit") + WaitFor("Results");

	/// <summary>A round with one cleared four (40 points), left through the pause menu: Results.</summary>
	protected void Results()
	{
		Round();
		ClearFour();
		Exit();
	}

	/// <summary>Waits for a resting bonus stone of that name with three resting stones of its colour, and clears them with the three farthest.</summary>
	protected stones ClearBonus(string name)
	{
		for (int i = 0; i < 600; i++)
		{
			stones b = GM.stonesInGame.Select(s => s.GetComponent<stones>())
				.FirstOrDefault(s => s.name.StartsWith(name) && s.gameObject.activeSelf && !s.Falling);
			if (b != null && Resting(b.StoneColor).Count >= 3)
			{
				Select(new[] { b }.Concat(Resting(b.StoneColor)
					.OrderBy(s => -Vector2.Distance(s.transform.position, b.transform.position)).Take(3)).ToArray());
				return b;
			}
			Run("wait 0.1");
		}
		throw new Xunit.Sdk.XunitException("no resting " + name + " with three stones of its colour");
	}

	protected void NoExceptions() => Assert.DoesNotContain("exception", output.ToString());

	public void Dispose()
	{
		Host.Out = Console.Out;
		Host.Err = Console.Error;
		File.Delete(prefs);
	}
}
