/*
 * Checks the main and Results menus: the delayed title and music, playing again, the leaderboard
 * listing, the share button and quitting. Each test matches output lines or menu objects.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MainMenuOpens()
	{
		Start();
		string seen = Run("wait 0.5");
		// The ambient music must not start within the first 0.5 s and must be playing by 1.5 s.
		Assert.DoesNotContain("ambientClip", seen);
		seen = Run("wait 1", "show");
		Assert.Contains("sound ambientClip 0.5", seen);
		Assert.Contains("title 0.00 10.00 title", seen);
		Assert.Contains("TAP TO START", seen);
		Assert.Contains("log Play Games activated", output.ToString());
		Assert.Equal("true", PlayerPrefs.GetString("ScoreCleared"));
		Run("background", "foreground");
		Assert.DoesNotContain("exception", output.ToString());
	}

	[Fact]
	public void ResultsMenuAndPlayAgain()
	{
		Results();
		AudioSource music = Profile.GetComponent<AudioSource>();
		Assert.Equal("ambientClip", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal("40", GameObject.Find("scoreValue").GetComponent<TextMesh>().text);
		Run("wait 0.1");
		Assert.Equal("40", GameObject.Find("BestValue").GetComponent<TextMesh>().text);
		// A tap right after the Results menu opens must not start Gameplay within 1.5 s; a second
		// tap after that must start it within 1.2 s.
		Assert.DoesNotContain("scene Gameplay", Run("tap play", "wait 1.5"));
		Assert.Contains("scene Gameplay", Run("tap play", "wait 1.2"));
		NoExceptions();
	}

	[Fact]
	public void Leaderboard()
	{
		Results();
		// The score of 40 reported at game over is listed under the local user.
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: local 40", Run("wait 1.1", "tap leaderboard"));
		NoExceptions();
	}

	[Fact]
	public void Share()
	{
		Start();
		Run("wait 1.1");
		Assert.False(GameObject.Find("share").GetComponent<share>().enabled);
		Assert.Equal(0, Alpha("share"));
		Results();
		share button = GameObject.Find("share").GetComponent<share>();
		Run("wait 1.1", "tap share");
		Assert.True(button.enabled);
		Assert.Equal(1, Alpha("share"));
		Assert.Equal(40, typeof(share).GetField("LastScore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button));
		NoExceptions();
	}

	[Fact]
	public void Quit()
	{
		Start();
		Run("wait 1.1");
		PlayerPrefs.DeleteAll();
		Run("tap quit");
		Assert.True(Host.Quitting);
		// After DeleteAll, the file written on quitting must still hold ScoreCleared as true.
		Assert.Contains("ScoreCleared\ttrue", File.ReadAllText(prefs));
		NoExceptions();
	}
}
