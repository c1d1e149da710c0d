/*
 * Leaderboard button. On load it finds the persistent gamecenter object and shows GPGIcon. A tap
 * opens the leaderboard when logged in, and otherwise starts a login.
 */
using UnityEngine;

public class leaderboard : menuitem {

	public gamecenter GC;
	public Sprite GPGIcon;

	void Start () {
		GC = FindObjectOfType<gamecenter> ();
		GC.FindObject ();
		gameObject.GetComponent<SpriteRenderer>().sprite = GPGIcon;
	}

	void OnMouseUp (){
		// Taps only count once the button has faded in past 0.8 alpha.
		if(transform.GetComponent<Renderer>().material.color.a > 0.8f){
			if(GC.IsLoggedIn()){
				GC.ShowLeaderboard();	//google
			}else{
				GC.Connect();
			}
		}
	}
}
