// Stand-in for the Unity engine: audio clips and sources; no sound, a line for each clip a source starts.
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		double since;

		AudioClip current;

		// A new clip stops what the source was playing, as in Unity.
		public AudioClip clip
		{
			get { return current; }
			set { if (value != current) playing = false; current = value; }
		}
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }

		// Playing until Stop, or until the clip's length has passed in game time when it does not loop.
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Host.time - since < clip.length); }
		}

		public void Play()
		{
			playing = true;
			since = Host.time;
			Print(clip, volume);
		}

		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Print(clip, volume * volumeScale); }

		void Print(AudioClip c, float v)
		{
			if (c != null && !mute) Host.Out.WriteLine("sound " + c.name + " " + v.ToString("0.##", CultureInfo.InvariantCulture));
		}

		internal override void AfterClone() { playing = false; }
	}
}
