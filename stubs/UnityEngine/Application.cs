// Stand-in for the Unity engine: Application, Time, Screen, Input, Debug, PlayerPrefs (a text file) and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get { return Host.level; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }

		// Both load at the end of the frame.
		public static void LoadLevel(string name) { Host.LoadLevel(name, null); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Host.LoadLevel(name, op); return op; }
		public static void Quit() { Host.Quit(); }
	}

	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = Math.Max(0, value); } }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.mouse; } }
		/// <summary>
		/// Only button 0 ever reports a press in this stub; Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Host.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.buttonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Host.buttonUp; }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to Host.Out with a "log" prefix rather than to Unity's console.
		/// </summary>
		public static void Log(object message) { Host.Out.WriteLine("log " + message); }
	}

	// One line a key: type, key and value separated by tabs, with tabs, newlines and backslashes escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> data = new Dictionary<string, object>();
		static string path;

		internal static void Load()
		{
			data.Clear();
			// Prefs are saved to the file named by PLAYERPREFS_FILE, else to a file in the home
			// folder, not to Unity's per-platform store.
			path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".well-stones-prefs.txt");
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				int i;
				if (p[0] == "int" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) data[key] = i;
				else if (p[0] == "string") data[key] = v;
			}
		}

		public static void Save()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in data)
			{
				string type = kv.Value is int ? "int" : "string";
				lines.Add(type + "\t" + Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key, int defaultValue = 0) { object v; return data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { data[key] = value; }
		public static void SetString(string key, string value) { data[key] = value ?? ""; }
		public static void DeleteAll() { data.Clear(); }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				b.Append(c);
			}
			return b.ToString();
		}
	}

	// A GET started at once; a coroutine that yields it waits until it is done.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		string failure;

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }

		public WWW(string url)
		{
			task = Fetch(url);
		}

		async Task Fetch(string address)
		{
			try
			{
				// Only a failure message is kept and the response body is dropped, unlike Unity's
				// WWW, which keeps the downloaded data.
				using (HttpResponseMessage r = await client.GetAsync(address).ConfigureAwait(false))
				{
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}
	}
}
