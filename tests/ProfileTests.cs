/*
 * Checks the profile screen, the settings menu, scores and settings kept across restarts, device
 * layout, first-game defaults and the pause dim. Each test gets its own prefs file from Play. It
 * either seeds that file with Store or plays a round through Round or Results. It then drives the
 * game with Run's text commands and asserts on scene objects, the profiler's values, PlayerPrefs
 * and printed "sound ..." lines.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class ProfileTests : Play
{
	/// <summary>
	/// The profiler holds the four toggles as "true" or "false" strings, read here in Music, Sound,
	/// Voice, Bloom order.
	/// </summary>
	static string[] Settings() => new[] { Profile.Music, Profile.Sound, Profile.Voice, Profile.Bloom };

	[Fact]
	public void ProfileScreen()
	{
		// These ints are written after Store's played-profile defaults, so the profile screen
		// should show 70 and 30.
		Store("BestScore", 70, "LastScore", 30);
		Start();
		// After 2.1 s the title must have faded out and both score labels must be at full alpha.
		Run("wait 1.1", "tap profile", "wait 2.1");
		Assert.True(Alpha("title") < 0.01f);
		Assert.Equal("70", GameObject.Find("bestscore").GetComponent<TextMesh>().text);
		Assert.Equal("30", GameObject.Find("lastscore").GetComponent<TextMesh>().text);
		Assert.Equal(1, Alpha("bestscore"));
		Assert.Equal(1, Alpha("lastscore"));
		NoExceptions();
	}

	[Fact]
	public void SettingsActAtOnceAndAreSaved()
	{
		Start();
		Run("wait 1.1", "tap settings", "wait 0.6");
		// While the settings menu is open, Dim sits at the origin and the start button's collider
		// is off.
		Assert.Equal(Vector3.zero, GameObject.Find("Dim").transform.position);
		Assert.False(GameObject.Find("start").GetComponent<BoxCollider2D>().enabled);
		Assert.NotNull(GameObject.Find("settingsMenu(Clone)"));
		// Each toggle acts at once: MOFF still clicks at volume 0.5 and mutes the profiler's
		// AudioSource, and once FXOFF is tapped, VOFF prints no sound line at all.
		Assert.Contains("sound Click 0.5", Run("tap MOFF"));
		Assert.True(Profile.GetComponent<AudioSource>().mute);
		Run("tap FXOFF");
		Assert.DoesNotContain("sound", Run("tap VOFF"));
		Run("tap BOFF");
		Assert.False(Find<Bloom>().enabled);
		Assert.Equal(new[] { "false", "false", "false", "false" }, Settings());
		Run("tap back", "wait 0.6");
		Assert.True(GameObject.Find("start").GetComponent<BoxCollider2D>().enabled);
		// Leaving the menu must also have written all four values to PlayerPrefs, read here
		// directly instead of through the profiler.
		Assert.Equal(new[] { "false", "false", "false", "false" }, new[] { "Music", "Sound", "Voice", "Bloom" }.Select(k => PlayerPrefs.GetString(k)));
		NoExceptions();
	}

	[Fact]
	public void ScoresAndSettingsKept()
	{
		// Results leaves a 40-point round. Music is then switched off, and "quit" ends the game so
		// the next Start reloads from the prefs file.
		Results();
		Run("wait 1.1", "tap settings", "wait 0.6", "tap MOFF", "tap back", "wait 0.6", "quit");
		Start();
		string seen = Run("wait 1.5");
		Assert.Equal(40, Profile.BestScore);
		Assert.Equal(40, Profile.LastScore);
		Assert.Equal(1, Profile.GamesCount);
		Assert.Equal("40", GameObject.Find("scoreValue").GetComponent<TextMesh>().text);
		Assert.Equal(1, Alpha("scoreValue"));
		Assert.Equal(new[] { "false", "true", "true", "true" }, Settings());
		// Music stored as off means no ambientClip line in the first 1.5 s.
		Assert.DoesNotContain("ambientClip", seen);
		NoExceptions();
	}

	[Fact]
	public void ScreenLayoutPerDevice()
	{
		Start(768, 1024);
		Run("wait 0.1");
		Assert.Equal(new[] { -3.4f, 3.4f, -3.4f, 3.4f }, new[] { "score", "scoreValue", "best", "BestValue" }.Select(n => GameObject.Find(n).transform.position.x));
		NoExceptions();
	}

	[Fact]
	public void DeviceByScreenSize()
	{
		// Each case gives width, height, expected device and expected x of "best". 1000x1000 and
		// 480x800 both fall to OTHER, which uses the same -3 as IP4.
		foreach (var (w, h, device, x) in new[] { (640, 960, devices.Device.IP4, -3f), (1136, 640, devices.Device.IP5, -2.5f),
			(1024, 768, devices.Device.IPAD, -3.4f), (1000, 1000, devices.Device.OTHER, -3f), (480, 800, devices.Device.OTHER, -3f) })
		{
			Start(w, h);
			Run("wait 0.1");
			Assert.Equal(device, Find<devices>().GetDevice());
			Assert.Equal(x, GameObject.Find("best").transform.position.x);
		}
	}

	[Fact]
	public void FirstGameDefaultsAgainstStoredSettings()
	{
		// With FirstGame "true", the stored off settings and LastScore 50 are ignored. The second
		// Store keeps Play's default FirstGame "false", so the same values then hold.
		Store("FirstGame", "true", "Music", "false", "Sound", "false", "Voice", "false", "Bloom", "false", "LastScore", 50);
		Start();
		Assert.Equal(new[] { "true", "true", "true", "true" }, Settings());
		Assert.Equal(0, Profile.LastScore);
		Store("Music", "false", "Sound", "false", "Voice", "false", "Bloom", "false", "LastScore", 50);
		Start();
		string seen = Run("wait 1.5");
		Assert.Equal(new[] { "false", "false", "false", "false" }, Settings());
		Assert.Equal(50, Profile.LastScore);
		Assert.False(Find<Bloom>().enabled);
		Assert.DoesNotContain("ambientClip", seen);
		NoExceptions();
	}

	[Fact]
	public void DimParkedOffScreenAfterFadeOut()
	{
		gamemanager gm = Round();
		// Paused, Dim is at the origin and opaque. Resume parks it at x 25 at once, and its alpha
		// reaches 0 after 0.6 s.
		Run("wait 1.5", "tap pause", "wait 0.6");
		Assert.Equal(Vector3.zero, gm.Dim.transform.position);
		Assert.Equal(1, gm.Dim.GetComponent<Renderer>().material.color.a);
		Run("tap resume");
		Assert.Equal(new Vector3(25, 0, 0), gm.Dim.transform.position);
		Run("wait 0.6");
		Assert.Equal(0, gm.Dim.GetComponent<Renderer>().material.color.a);
		NoExceptions();
	}
}
