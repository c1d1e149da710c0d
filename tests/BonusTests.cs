/*
 * Clears each kind of bonus stone during a round and checks what follows. The bomb removes nearby
 * stones and adds score, and the gravity bonus lowers Physics2D.gravity for a while. The storm
 * freezes the stones, strikes several times and praises large gains. Count tallies exact output
 * lines so that repeated sounds can be counted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests : Play
{
	static int Count(string seen, string line) => seen.Split('\n').Count(l => l == line);

	[Fact]
	public void BombBonus()
	{
		gamemanager gm = Round();
		scoremanager sm = Find<scoremanager>();
		int before = sm.GetScore();
		int mark = output.GetStringBuilder().Length;
		stones bomb = ClearBonus("bomb");
		// Only stones within 1.9 units of the bomb that are neither selected nor falling are
		// expected to be removed.
		GameObject[] near = gm.stonesInGame.Where(s => s.tag == "stone" && !s.GetComponent<stones>().Selected
			&& !s.GetComponent<stones>().Falling && Vector2.Distance(s.transform.position, bomb.transform.position) < 1.9f).ToArray();
		Assert.NotEmpty(near);
		for (int i = 0; i < 60 && bomb.gameObject.activeSelf; i++) Run("wait 0.01");
		Assert.All(near, s => Assert.False(s.activeSelf || gm.stonesInGame.Contains(s)));
		// The gain must be at least 40 for the bomb plus 10 per removed stone; for example, 3
		// nearby stones need 70 or more.
		Assert.True(sm.GetScore() - before >= 40 + 10 * near.Length);
		Run("wait 1.5");
		string seen = output.ToString().Substring(mark);
		Assert.Contains("sound Explosion 1", seen);
		Assert.Contains("sound Nuke 1", seen);
		NoExceptions();
	}

	[Fact]
	public void LowGravityBonus()
	{
		Round();
		ClearBonus("gravity");
		string seen = Run("wait 1.5");
		Assert.Contains("sound Gravity 1", seen);
		// -9.81 / 4 = -2.4525, compared to three decimal places; after 4 more seconds gravity must
		// be back to -9.81.
		Assert.Equal(-9.81f / 4, Physics2D.gravity.y, 3);
		Run("wait 4");
		Assert.Equal(-9.81f, Physics2D.gravity.y, 3);
		NoExceptions();
	}

	[Fact]
	public void StormBonus()
	{
		gamemanager gm = Round();
		scoremanager sm = Find<scoremanager>();
		int mark = output.GetStringBuilder().Length;
		stones shock = ClearBonus("shock");
		int before = sm.GetScore();
		GameObject[] all = gm.stonesInGame.ToArray();
		for (int i = 0; i < 100 && !GameObject.Find("flashDim(Clone)"); i++) Run("wait 0.05");
		Assert.All(all.Where(s => s.activeSelf), s => Assert.True(s.GetComponent<Rigidbody2D>().isKinematic));
		Assert.Equal(Vector3.zero, GameObject.Find("flashDim(Clone)").transform.position);
		for (int i = 0; i < 100 && gm.ShockUsed; i++) Run("wait 0.1");
		int stones = gm.stonesInGame.Count;
		Run("wait 3");
		string seen = output.ToString().Substring(mark);
		int n = Count(seen, "sound Shock 0.2");
		Assert.True(n >= 3);
		// One flash particle is expected for each shock sound after the first, so n - 1 in all.
		Assert.Equal(n - 1, Object.FindObjectsOfType<flashParticle>().Length);
		Assert.Contains("sound Storm 1", seen);
		int gain = sm.GetScore() - before - 10;
		// Excluding 10 of the gain, the strikes must add at least 10·(1+…+n); for example, n = 3
		// gives 60.
		Assert.True(gain >= 10 * n * (n + 1) / 2);
		// Exactly one praise sound is expected, picked by the gain thresholds 500, 250 and 100; a
		// gain of 100 or less expects none.
		string praise = gain > 500 ? "Amazing" : gain > 250 ? "Excelent" : gain > 100 ? "Great" : null;
		foreach (string p in new[] { "Amazing", "Excelent", "Great" })
			Assert.Equal(p == praise ? 1 : 0, Count(seen, "sound " + p + " 1"));
		Assert.DoesNotContain(gm.stonesInGame, s => s.GetComponent<Rigidbody2D>().isKinematic);
		// New stones must spawn during the 3 s after the storm ends.
		Assert.True(gm.stonesInGame.Count > stones);
		NoExceptions();
	}
}
