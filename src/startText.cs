/*
 * The start prompt fades in and plays its animation. A click while it is nearly opaque fades out
 * the menu and music, then loads Gameplay asynchronously 1.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class startText : menuitem {
	public ADManager ADM;
	public mainmenu menu;
	public profiler profile;

	// Use this for initialization
	void Start () {
		GetComponent<menuitem>().FadeIn(1.0f);
		GetComponent<Animation> ().Play ();
	}

	void OnMouseUp() {
		if (this.transform.GetComponent<Renderer>().material.color.a > 0.9f) {
			menu.fadeOut ("main");
			profile.MusicOut ();
			StartCoroutine ("StartGame");
		}
	}

	IEnumerator StartGame() {
		yield return new WaitForSeconds (1.1f);
		Application.LoadLevelAsync ("Gameplay");
	}
}
