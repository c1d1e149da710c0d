using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the host's part: registers the scenes, loads Main and turns typed commands into frames and touches.
/// </summary>
public static class Game {

	public const string Usage = "usage: wait SECONDS | tap NAME | tap X Y | press X Y | drag X Y | release | show | background | foreground | quit";

	static Vector3 pointer;

	/// <summary>A new world of that screen size, its lines written to output, with Main loaded.</summary>
	public static void Start (int width, int height, TextWriter output) {
		Host.Reset(width, height);
		Host.Out = output;
		pointer = Vector3.zero;
		Host.RegisterScene("Main", () => Scenes.Menu(false));
		Host.RegisterScene("Gameplay", Scenes.Gameplay);
		Host.RegisterScene("Results", () => Scenes.Menu(true));
		Host.LoadScene("Main");
	}

	/// <summary>Reads commands until quit, the end of the input or the game quitting; then quits as Application.Quit does.</summary>
	public static void Run (TextReader input, TextWriter output) {
		string line;
		while ((line = input.ReadLine()) != null && Execute(line, output)) { }
		if (!Host.Quitting) {
			Application.Quit();
		}
	}

	/// <summary>Runs one command; false once the game quits.</summary>
	public static bool Execute (string line, TextWriter output) {
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) {
			return !Host.Quitting;
		}
		float x = 0, y = 0;
		bool point = a.Length == 3 && Num(a[1], out x) && Num(a[2], out y);
		switch (a[0] + a.Length) {
		case "wait2":
			if (!Num(a[1], out x) || x < 0) goto default;
			for (int n = (int)Math.Round(x * 60); n > 0 && !Host.Quitting; n--) {
				Host.Step();
			}
			break;
		case "tap2":
			GameObject g = GameObject.Find(a[1]);
			if (!g) {
				output.WriteLine("nothing named " + a[1]);
				break;
			}
			Touch(g.transform.position, true);
			Touch(pointer, false);
			break;
		case "tap3":
			if (!point) goto default;
			Touch(new Vector3(x, y, 0), true);
			Touch(pointer, false);
			break;
		case "press3":
		case "drag3":
			if (!point) goto default;
			Touch(new Vector3(x, y, 0), true);
			break;
		case "release1":
			Touch(pointer, false);
			break;
		case "show1":
			Show(output);
			break;
		case "background1":
		case "foreground1":
			Host.SendApplicationPause(a[0] == "background");
			Host.Step();
			break;
		case "quit1":
			Application.Quit();
			return false;
		default:
			output.WriteLine(Usage);
			break;
		}
		return !Host.Quitting;
	}

	static bool Num (string s, out float v) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}

	static void Touch (Vector3 p, bool down) {
		pointer = p;
		Host.SetPointer(p, down);
		Host.Step();
	}

	/// <summary>
	/// Each active object whose renderer is on and not fully transparent, with its sprite, its text
	/// or its playing particles, from the top of the screen down.
	/// </summary>
	static void Show (TextWriter output) {
		var lines = new List<KeyValuePair<Vector3, string>>();
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>()) {
			if (!r.enabled || !r.gameObject.activeInHierarchy || r.material.color.a <= 0) continue;
			TextMesh t = r.GetComponent<TextMesh>();
			SpriteRenderer s = r as SpriteRenderer;
			ParticleSystem ps = r.GetComponent<ParticleSystem>();
			string what = t ? t.text : s ? (s.sprite ? s.sprite.name : null) : ps && ps.isPlaying ? "particles" : null;
			if (string.IsNullOrEmpty(what)) continue;
			Vector3 p = r.transform.position;
			lines.Add(new KeyValuePair<Vector3, string>(p, string.Format(CultureInfo.InvariantCulture,
				"{0} {1:F2} {2:F2} {3}", r.name, Math.Round(p.x, 2) + 0.0, Math.Round(p.y, 2) + 0.0, what)));
		}
		foreach (var l in lines.OrderByDescending(l => l.Key.y).ThenBy(l => l.Key.x)) {
			output.WriteLine(l.Value);
		}
	}
}

static class Program {
	static void Main (string[] args) {
		int w = 640, h = 1136;
		int i = Array.IndexOf(args, "--screen");
		string[] size = i >= 0 && i + 1 < args.Length ? args[i + 1].Split('x') : null;
		if (size != null && (size.Length != 2 || !int.TryParse(size[0], out w) || !int.TryParse(size[1], out h))) {
			Console.Error.WriteLine("usage: player [--screen WIDTHxHEIGHT]");
			Environment.Exit(2);
		}
		Game.Start(w, h, Console.Out);
		Game.Run(Console.In, Console.Out);
	}
}
