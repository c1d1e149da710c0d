/*
 * Starts the title's fade-in as soon as it starts.
 */
using UnityEngine;

public class title : menuitem {

	void Start () {
		GetComponent<menuitem>().FadeIn(1.0f);
	}
}
