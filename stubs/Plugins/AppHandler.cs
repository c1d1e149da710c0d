// Stand-in for the AppTurbo handler: prints the level and score that it would send to AppTurbo.
using UnityEngine;

public class AppHandler : MonoBehaviour
{
	public void SendLevel(int level)
	{
		Debug.Log("AppTurbo level " + level);
	}

	public void SendScore(int score)
	{
		Debug.Log("AppTurbo score " + score);
	}
}
