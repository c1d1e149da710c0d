using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the player with its own PlayerPrefs file and keeps what it prints.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly string prefs = Path.GetTempFileName();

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

	public void Dispose()
	{
		Host.Out = Console.Out;
		Host.Err = Console.Error;
		File.Delete(prefs);
	}
}
