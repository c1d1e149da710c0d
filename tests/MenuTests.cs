using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MainMenuOpens()
	{
		Start();
		string seen = Run("wait 0.5");
		Assert.DoesNotContain("ambientClip", seen);
		seen = Run("wait 1", "show");
		Assert.Contains("sound ambientClip 0.5", seen);
		Assert.Contains("title 0.00 10.00 title", seen);
		Assert.Contains("TAP TO START", seen);
		Assert.Contains("log Play Games activated", output.ToString());
		Assert.Equal("true", PlayerPrefs.GetString("ScoreCleared"));
		Assert.DoesNotContain("exception", output.ToString());
	}
}
