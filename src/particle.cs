/*
 * Menu item subclass with empty constructor, Start and Update.
 */
using UnityEngine;

public class particle : menuitem {

	public particle(){
	}
	void Start () {
	}
	
	void Update () {
	}
}
