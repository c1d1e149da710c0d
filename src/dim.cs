/*
 * Dim overlay whose fades run menuitem's own fade; fading out also moves it to (25, 0) while the
 * fade begins.
 */
using UnityEngine;

public class dim : menuitem {

	
	void Start () {	
	}

	public new void FadeIn(float time){
		this.gameObject.GetComponent<menuitem>().FadeIn(time);
	}

	public new void FadeOut(float time){
		this.gameObject.GetComponent<menuitem>().FadeOut(time);
		this.gameObject.transform.position = new Vector2 (25, 0);
	}
}
