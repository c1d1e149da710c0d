/*
 * Checks the scoring rules: the three-best table, the six-digit best label, praise after a combo,
 * the bonus spawn order, no points after a fail, and reuse of cleared stones. Points drives
 * scoremanager.AddPoints directly, and Fail ends a round without waiting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	/// <summary>
	/// Calls AddPoints until the score reaches the target, capped at 1000 calls, so the score can
	/// overshoot by one call's gain.
	/// </summary>
	static void Points(int to)
	{
		scoremanager sm = Find<scoremanager>();
		for (int i = 0; i < 1000 && sm.GetScore() < to; i++) sm.AddPoints();
	}

	static int[] Best() => new[] { "BestScore", "SecondBest", "ThirdBest", "LastScore" }.Select(k => PlayerPrefs.GetInt(k)).ToArray();

	[Fact]
	public void ThreeBestScoresAfterARound()
	{
		Round("BestScore", 900, "SecondBest", 500, "ThirdBest", 200);
		Points(600);
		GM.Fail();
		string seen = output.ToString();
		// 600 goes between 900 and 500, and 200 drops out. It is no new best, so neither flag is
		// set and no score update is logged.
		Assert.Equal(new[] { 900, 600, 500, 600 }, Best());
		Assert.NotEqual("true", PlayerPrefs.GetString("NewHighScore"));
		Assert.NotEqual("true", PlayerPrefs.GetString("FBShare"));
		Assert.DoesNotContain("log updating score", seen);
		Enter();
		Run("wait 1.6");
		Points(1000);
		GM.Fail();
		// The second round keeps the same prefs. 1000 becomes best, shifts 900 and 600 down, and
		// sets all three share flags.
		Assert.Equal(new[] { 1000, 900, 600, 1000 }, Best());
		Assert.Equal(new[] { "true", "true", "true" }, new[] { "NewHighScore", "FBShare", "TWShare" }.Select(k => PlayerPrefs.GetString(k)));
		Assert.Contains("log Report Score True", output.ToString());
		Social.ShowLeaderboardUI();
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: local 1000", output.ToString());
		NoExceptions();
	}

	[Fact]
	public void SixDigitBestScoreLabel()
	{
		// Best scores are zero-padded to six digits, e.g. 12345 gives "012345".
		foreach (var (best, label) in new[] { (0, "000000"), (5, "000005"), (10, "000010"), (12345, "012345"), (100000, "100000"), (123456, "123456") })
		{
			Store("BestScore", best);
			Assert.Equal(label, Enter().BestScore.text);
		}
		NoExceptions();
	}

	[Fact]
	public void PraiseByTheCombosGain()
	{
		gamemanager gm = Round();
		string[] praise = { "great", "excelent", "amazing" };
		// Each pair is a target score and the praise index expected, with -1 for none. Targets add
		// up within the one round.
		foreach (var (score, shown) in new[] { (100, -1), (250, 0), (500, 1), (510, 2) })
		{
			Points(score);
			gm.CheckScoreInCombo();
			string seen = Run("wait 1.1");
			for (int i = 0; i < 3; i++)
			{
				GameObject text = GameObject.Find(praise[i] + "(Clone)");
				Assert.Equal(i == shown, text != null);
				Assert.Equal(i == shown, seen.Contains("sound " + char.ToUpper(praise[i][0]) + praise[i].Substring(1) + " 1"));
				// Removing the text means the next pass finds only praise that it showed itself.
				if (text) Object.Destroy(text);
			}
		}
		NoExceptions();
	}

	[Fact]
	public void BonusSchedule()
	{
		gamemanager gm = Enter();
		for (int i = 0; i < 45; i++) gm.spawnStone();
		// The first 24 stones are the starting board. Among the next 45 spawns, only numbers 10,
		// 30 and 40 are bombs, gravity and shock.
		string[] names = gm.stonesInGame.Skip(24).Select(s => s.name).ToArray();
		for (int i = 0; i < 45; i++)
			Assert.StartsWith(i == 10 ? "bomb" : i == 30 ? "gravity" : i == 40 ? "shock" : "stone", names[i]);
		NoExceptions();
	}

	[Fact]
	public void NoPointsOnceTheRoundIsOver()
	{
		gamemanager gm = Round();
		ClearFour();
		gm.Fail();
		scoremanager sm = Find<scoremanager>();
		// Once failed, AddPoints returns 0 and the score stays at the 40 cleared.
		Assert.Equal(0, sm.AddPoints());
		Run("wait 1");
		Assert.Equal(40, sm.GetScore());
		Assert.Null(GameObject.Find("points(Clone)"));
		NoExceptions();
	}

	[Fact]
	public void ClearedStonesReusedByThePool()
	{
		gamemanager gm = Round();
		GameObject[] four = ClearFour().Select(s => s.gameObject).ToArray();
		Assert.All(four, s => Assert.False(s.activeSelf || gm.stonesInGame.Contains(s)));
		string color = four[0].name;
		int n = 0;
		// Spawns until the newest stone has the cleared stones' name, capped at 200. It must be
		// one of those four objects, active again and unselected.
		do gm.spawnStone(); while (++n < 200 && gm.stonesInGame.Last().name != color);
		GameObject reused = gm.stonesInGame.Last();
		Assert.Contains(reused, four);
		Assert.True(reused.activeSelf);
		Assert.False(reused.GetComponent<stones>().Selected);
		NoExceptions();
	}
}
