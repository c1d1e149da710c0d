/*
 * Fades in and enables this menu item only when the profile's last score is above zero.
 */
using UnityEngine;

public class score : menuitem {
	public profiler Profile;
	public mainmenu Menu;

	// Use this for initialization
	void Start () {
		if (Profile.LastScore > 0) {
			GetComponent<menuitem>().FadeIn(1.0f);
			GetComponent<menuitem>().Enabled = true;
		}
	}
}
