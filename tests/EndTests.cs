/*
 * Covers how a round ends or is interrupted: pausing and resuming by tap or by going to the
 * background, leaving through the pause menu, and a full game played until it is over. Each test
 * reads sounds and log lines from the output and checks time scale, layers, stone counts and saved
 * PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests : Play
{
	[Fact]
	public void PauseAndResume()
	{
		gamemanager gm = Round();
		Run("wait 1.5");
		ClearFour();
		string seen = Run("tap pause");
		Assert.Contains("sound Click 0.5", seen);
		Assert.Equal(Vector3.zero, gm.Dim.transform.position);
		// While paused every stone is on layer 2, which DefaultRaycastLayers (~4) leaves out, so a
		// tap cannot pick a stone.
		Assert.All(gm.stonesInGame, s => Assert.Equal(2, s.layer));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("explosion"));
		Run("wait 0.6");
		Assert.NotNull(GameObject.Find("pauseMenu(Clone)"));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("explosion"));
		// With timeScale at 0 the round is frozen: the tapped stone stays unselected, and neither
		// the stone count nor the level changes over 3 s.
		Assert.Equal(0, Time.timeScale);
		int stones = gm.stonesInGame.Count, level = Find<timer>().CurrentLevel;
		stones one = Resting(ColorOf(1))[0];
		Select(one);
		Run("wait 3");
		Assert.False(one.Selected);
		Assert.Equal(stones, gm.stonesInGame.Count);
		Assert.Equal(level, Find<timer>().CurrentLevel);
		Run("tap resume", "wait 3");
		Assert.Equal(1, Time.timeScale);
		Assert.True(gm.Gameplay);
		Assert.All(gm.stonesInGame, s => Assert.Equal(0, s.layer));
		Assert.True(gm.stonesInGame.Count > stones);
		// Going to the background during play must bring back the dim and the pause menu on its
		// own.
		Run("background", "foreground", "wait 0.6");
		Assert.Equal(Vector3.zero, gm.Dim.transform.position);
		Assert.NotNull(GameObject.Find("pauseMenu(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Run("tap resume", "wait 1");
		Assert.True(gm.Gameplay);
		NoExceptions();
	}

	[Fact]
	public void LeaveARoundFromThePauseMenu()
	{
		gamemanager gm = Round();
		string seen = Run("wait 1.5", "tap pause", "wait 1", "tap exit");
		Assert.True(gm.IsGameOver);
		Assert.Contains("sound GameOver 1", seen);
		Assert.Contains("log AppTurbo score 0", seen);
		Assert.Contains("scene Results", WaitFor("Results"));
		Assert.Equal(1, PlayerPrefs.GetInt("GamesCount"));
		NoExceptions();
	}

	[Fact]
	public void GameOver()
	{
		gamemanager gm = Round("BestScore", 30, "SecondBest", 20);
		ClearFour();
		GameObject[] all = null;
		int mark = output.GetStringBuilder().Length;
		// The loop waits at most 1200 × 0.1 s = 120 s; all holds the stone list from the last wait
		// before game over.
		for (int i = 0; i < 1200 && !gm.IsGameOver; i++)
		{
			all = gm.stonesInGame.ToArray();
			Run("wait 0.1");
		}
		Run("wait 0.1");
		// Stones are expected to be hidden from the end of the list: the first is still visible,
		// the last is not, and every stone after the first hidden one is hidden.
		Assert.True(all.First().activeSelf);
		Assert.False(all.Last().activeSelf);
		Assert.All(all.SkipWhile(s => s.activeSelf), s => Assert.False(s.activeSelf));
		Assert.NotNull(GameObject.Find("gameover(Clone)"));
		string seen = output.ToString().Substring(mark);
		foreach (string line in new[] { "sound GameOver 1", "sound EndGame 0.5", "log AppTurbo level ", "log AppTurbo score 40", "log Report Score True" })
			Assert.Contains(line, seen);
		// A score of 40 against bests of 30 and 20 becomes the new best and shifts the others down
		// one place.
		Assert.Equal(new[] { 40, 30, 20, 40 }, new[] { "BestScore", "SecondBest", "ThirdBest", "LastScore" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal("true", PlayerPrefs.GetString("NewHighScore"));
		Run("wait 1");
		// The music is expected to have faded out one second after game over.
		Assert.True(Profile.GetComponent<AudioSource>().volume < 0.01f);
		for (int i = 0; i < 50 && Alpha("pause") > 0.01f; i++) Run("wait 0.1");
		Assert.Contains("scene Results", Run("wait 0.5"));
		NoExceptions();
	}
}
