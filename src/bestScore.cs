/*
 * Keeps a best-score menu item in step with the profile. It is shown and enabled while the best
 * score is above zero, and hidden and disabled otherwise.
 */
using UnityEngine;

public class bestScore : menuitem {

	public profiler Profile;
	public mainmenu Menu;

	// Use this for initialization
	void Start () {
		if(Profile.BestScore > 0){
			gameObject.GetComponent<menuitem>().FadeIn(1f);
			gameObject.GetComponent<menuitem>().Enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Profile.BestScore > 0){
			gameObject.GetComponent<menuitem>().Enabled = true;
			// Only a fully hidden item starts a fade, so the text is set once each time it appears
			// rather than every frame.
			if(gameObject.GetComponent<Renderer>().material.color.a == 0){
				if(gameObject.name == "BestValue")
					gameObject.GetComponent<TextMesh>().text = Profile.BestScore.ToString();
				gameObject.GetComponent<menuitem>().FadeIn(1f);
			}
		}else{
			gameObject.GetComponent<menuitem>().Enabled = false;
			if(gameObject.GetComponent<Renderer>().material.color.a > 0)
				gameObject.GetComponent<menuitem>().Hide();
		}
	}
}
