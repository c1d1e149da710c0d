using UnityEngine;

/// <summary>
/// The dim overlay. FadeOut also moves it to x = 25.
/// </summary>
public class dim : menuitem {

	
	void Start () {	
	}

	void FadeIn(){
		this.gameObject.GetComponent<menuitem>().FadeIn(0.5f);
	}

	void FadeOut(){
		this.gameObject.GetComponent<menuitem>().FadeOut(0.5f);
		this.gameObject.transform.position = new Vector2 (25, 0);
	}
}
