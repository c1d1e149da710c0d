// Stand-in for the Google Play Games plugin: Activate leaves the engine's local social platform
// in charge.
using UnityEngine;

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static void Activate()
		{
			Debug.Log("Play Games activated");
		}
	}
}
