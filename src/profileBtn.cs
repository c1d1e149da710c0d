/*
 * A main-menu button fades in at start. When clicked while more than half opaque, it writes the
 * profiler's best and last scores into text meshes. It then fades the main menu out and fades the
 * profile menu in one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class profileBtn : menuitem {
	public mainmenu Menu;
	public menuitem[] Profile;
	public menuitem[] items;

	public profiler Data;
	public TextMesh BestScore;
	public TextMesh LastScore;
	public TextMesh TotalTime;
	public TextMesh AvgTime;
	public TextMesh Combos;
	public TextMesh Games;

	void Start() {
		GetComponent<menuitem> ().FadeIn (1.0f);
	}

	void OnMouseUp() {
		if (this.transform.GetComponent<Renderer>().material.color.a > 0.5f) {
			UpdateData ();
			Menu.fadeOut ("main");
			StartCoroutine ("fadeInProfile");
		}
	}

	private void UpdateData () {
		BestScore.text = Data.BestScore.ToString();
		LastScore.text = Data.LastScore.ToString ();
	}

	IEnumerator fadeInProfile() {
		yield return new WaitForSeconds(1.0f);
		Menu.fadeIn ("profile");
	}
}
