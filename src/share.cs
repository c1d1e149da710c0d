/*
 * Share button that stays disabled and hidden unless the profile records a played game; a click
 * then reads the profile's last score.
 */
using UnityEngine;
using Facebook.MiniJSON;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class share : menuitem {

	public  profiler Profile;
	bool profileGamePlayed;
	int LastScore;

	void  Start (){
		enabled = false;
		profileGamePlayed = Profile.GamePlayed;
		
		if (profileGamePlayed)
		{
			enabled = true;
			gameObject.GetComponent<menuitem>().Enabled = true;
			gameObject.GetComponent<menuitem>().FadeIn(1f);
		}
	}
	
	void  OnMouseUp (){
		if (enabled)
		{
			LastScore = Profile.LastScore;
		}
	}
}
