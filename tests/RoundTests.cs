/*
 * Follows a round from the Main menu tap through start-up, the first-game tutorial, selecting and
 * clearing stones, cancelling, the cross colour and removal of stones that drop too low. Most
 * tests begin with Round, a played profile taken up to the go. Selections are made with Select,
 * which turns stone positions into press, drag and release commands. Results are checked through
 * printed sound lines, scene object names and gamemanager's lists.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
	[Fact]
	public void StartARoundFromMain()
	{
		Start();
		// A tap at 0.5 s is too early and loads nothing even two seconds later.
		Assert.DoesNotContain("scene Gameplay", Run("wait 0.5", "tap start", "wait 2"));
		Run("tap start");
		// After a tap that counts, title and music fade for about a second, and Gameplay loads
		// only within the next 0.2 s.
		Assert.DoesNotContain("scene Gameplay", Run("wait 1"));
		Assert.True(Alpha("title") < 0.01f);
		Assert.True(Profile.GetComponent<AudioSource>().volume < 0.01f);
		Assert.Contains("scene Gameplay", Run("wait 0.2"));
		NoExceptions();
	}

	[Fact]
	public void RoundStart()
	{
		Store("BestScore", 40);
		gamemanager gm = Enter();
		// Enter returns just after the stones are built: three rows of eight, grouped by rounded
		// y. The stored best 40 shows as "000040".
		Assert.Equal(new[] { 8, 8, 8 }, gm.stonesInGame.GroupBy(s => Math.Round(s.transform.position.y)).Select(g => g.Count()));
		Assert.Equal("000040", gm.BestScore.text);
		Assert.Null(GameObject.Find("go(Clone)"));
		string seen = Run("wait 1.5");
		Assert.Contains("sound Go 0.5", seen);
		// The range check requires musicClip to be printed, and to come before Go.
		Assert.InRange(seen.IndexOf("sound musicClip"), 0, seen.IndexOf("sound Go"));
		Assert.NotNull(GameObject.Find("go(Clone)"));
		int stones = gm.stonesInGame.Count, level = Find<timer>().CurrentLevel;
		Run("wait 5");
		// Over 5 s, four to six stones spawn and the level rises by four or five. Spawn rate
		// tracks the level: level 20 gives 0.8, to four places.
		Assert.InRange(gm.stonesInGame.Count, stones + 4, stones + 6);
		timer time = Find<timer>();
		Assert.InRange(time.CurrentLevel, level + 4, level + 5);
		Assert.Equal(1 - time.CurrentLevel / 100f, time.SpawnRate, 4);
		NoExceptions();
	}

	[Fact]
	public void FirstGameTutorial()
	{
		// No Store, so the prefs file is empty and the tutorial runs.
		gamemanager gm = Enter();
		string seen = Run("wait 1.2");
		Assert.Contains("sound Tutorial 1", seen);
		Assert.Equal(Vector3.zero, gm.FlashDim.transform.position);
		Assert.NotNull(GameObject.Find("tutorialText(Clone)"));
		stones[] lit = gm.stonesInGame.Where(s => s.tag == "tutorialStone").Select(s => s.GetComponent<stones>()).ToArray();
		// The tutorial sets out four colour-6 stones tagged tutorialStone at fixed x positions,
		// with sorting order 11.
		Assert.Equal(new[] { 6, 6, 6, 6 }, lit.Select(s => (int)s.StoneColor));
		Assert.Equal(new[] { -0.72f, 0.64f, 0.64f, 3.36f }, lit.Select(s => (float)Math.Round(s.transform.position.x, 2)));
		Assert.All(lit, s => Assert.Equal(11, s.GetComponent<Renderer>().sortingOrder));
		Assert.Equal(24, gm.stonesInGame.Count);
		seen = Select(lit) + Run("wait 0.2");
		// Dragging over the four prints exactly three "sound Select 1" lines plus a Combo line,
		// and clears all four.
		Assert.Equal(3, seen.Split('\n').Count(l => l == "sound Select 1"));
		Assert.Contains("sound Combo 0.5", seen);
		Assert.All(lit, s => Assert.False(s.gameObject.activeSelf));
		// By 2.5 s later the tutorial is over and its text gone, the board holds more than 20
		// stones, and pause is active.
		Run("wait 2.5");
		Assert.False(gm.Tutorial);
		Assert.Null(GameObject.Find("tutorialText(Clone)"));
		Assert.True(gm.stonesInGame.Count > 20);
		Assert.True(Find<pause>().activated);
		NoExceptions();
	}

	[Fact]
	public void SelectAndClearFourStones()
	{
		gamemanager gm = Round("BestScore", 30);
		stones[] four = Resting(ColorOf(4)).Take(4).ToArray();
		// Three same-colour stones stay selected, with one indicator each.
		string seen = Select(four.Take(3).ToArray());
		Assert.Equal(3, seen.Split('\n').Count(l => l == "sound Select 1"));
		Assert.All(four.Take(3), s => Assert.True(s.Selected));
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<indicator>().Length);
		// The fourth stone completes the set: the stones clear for 40 points, shown as "000040". A
		// "10" points label and that colour's explosion appear.
		seen = Select(four[3]) + Run("wait 0.2");
		Assert.All(four, s => Assert.False(s.gameObject.activeSelf));
		Assert.Equal(40, Find<scoremanager>().GetScore());
		Assert.Equal("000040", GameObject.Find("score").GetComponent<TextMesh>().text);
		Assert.Contains("sound Combo 0.5", seen);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<indicator>());
		Assert.NotNull(GameObject.Find("explosion" + four[0].StoneColor + "(Clone)"));
		Assert.Equal("10", GameObject.Find("points(Clone)").GetComponent<TextMesh>().text);
		seen += Run("wait 2");
		// 40 beats the stored best of 30, so HighScore plays exactly once.
		Assert.Equal(1, seen.Split('\n').Count(l => l == "sound HighScore 1"));
		NoExceptions();
	}

	[Fact]
	public void CancelASelection()
	{
		gamemanager gm = Round();
		int color = ColorOf(2);
		stones[] two = Resting(color).Take(2).ToArray();
		Select(two);
		Assert.Contains("sound Cancel 0.5", Run("tap cross"));
		Assert.All(two, s => Assert.False(s.Selected));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<indicator>());
		Select(two);
		// Selecting a stone of another colour drops the whole earlier selection.
		stones other = Resting(Enumerable.Range(0, 7).First(c => c != color && Resting(c).Count > 0))[0];
		Select(other);
		Assert.All(two, s => Assert.False(s.Selected));
		Assert.Empty(gm.stonesSelected);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<indicator>());
		NoExceptions();
	}

	[Fact]
	public void CrossLightsWhileStonesAreSelected()
	{
		Round();
		Select(Resting(ColorOf(1))[0]);
		Color c = GameObject.Find("cross").GetComponent<SpriteRenderer>().color;
		Assert.Equal((0f, 0.68f, 0.93f), (c.r, c.g, c.b));
		Run("tap cross");
		c = GameObject.Find("cross").GetComponent<SpriteRenderer>().color;
		Assert.Equal((0.188f, 0.298f, 0.482f), (c.r, c.g, c.b));
	}

	[Fact]
	public void DestroyCollider()
	{
		gamemanager gm = Round();
		GameObject stone = gm.stonesInGame[0];
		// A stone moved to y -11 is destroyed within 0.1 s, and Unity's == null is true for a
		// destroyed object.
		stone.transform.position = new Vector3(0, -11, 0);
		Run("wait 0.1");
		Assert.True(stone == null);
		NoExceptions();
	}
}
