/*
 * Fades groups of menu items in or out by screen name, freezes time while the app is paused, and
 * toggles the colliders of fixed main-screen entries. On Results it finds the persistent
 * gamecenter and profiler and runs the music; elsewhere it caps the frame rate and starts the
 * login.
 */
using UnityEngine;

public class mainmenu : MonoBehaviour {

	
	public profiler Profile;
	public gamecenter GC;
	public ADManager ADM;
	public GameObject[] mainScreen;
	public GameObject[] profileScreen;
	public GameObject[] settingsScreen;
	
	/// <summary>
	/// On Results the inspector links are replaced with the objects found in the scene, which Start
	/// then uses for music.
	/// </summary>
	void Awake () {
		if(Application.loadedLevelName == "Results"){
			GC = FindObjectOfType<gamecenter>();
			Profile = FindObjectOfType<profiler>();
			Profile.SetAmbientMusic();
		}
	}

	void Start () {
		if(Application.loadedLevelName == "Results"){
			fadeIn("main");
			Profile.MusicIn();
		}else{
			Application.targetFrameRate = 60; 
			GC.Connect();
		}
	}

	/// <summary>
	/// Any name other than main or profile selects the settings screen, and only items whose
	/// Enabled flag is set fade in.
	/// </summary>
	public void fadeIn(string menu){
		GameObject[] menuItems;
		if(menu == "main"){
			menuItems = mainScreen;
		}else if(menu == "profile"){
			menuItems = profileScreen;
		}else{
			menuItems = settingsScreen;
		}
		foreach(GameObject a in menuItems){
			if(a.GetComponent<menuitem>().Enabled == true)
				a.GetComponent<menuitem>().FadeIn(1f);
		}
	}

	/// <summary>
	/// Unlike fadeIn, every item fades out regardless of Enabled, and settings-tagged items also
	/// lose their collider.
	/// </summary>
	public void fadeOut(string menu){
		GameObject[] menuItems;
		if(menu == "main"){
			menuItems = mainScreen;
			if(Application.loadedLevelName == "Results"){
				Profile.MusicOut();
			}
		}else if(menu == "profile"){
			menuItems = profileScreen;
		}else{
			menuItems = settingsScreen;
		}
		foreach(GameObject a in menuItems){
			a.GetComponent<menuitem>().FadeOut(1f);
			if(a.tag == "settings"){
				a.GetComponent<BoxCollider2D>().enabled = false;}
		}
	}

	/// <summary>
	/// Prefs are written to disk as the app pauses, and a time scale of 0 stops time-driven
	/// movement until the app resumes.
	/// </summary>
	void OnApplicationPause(bool status){
		if(status == true){
			PlayerPrefs.Save();
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// These are fixed positions in mainScreen, so the array needs at least 17 entries in this
	/// order; EnableItems reverses exactly this set.
	/// </summary>
	public void DisableItems(){
		mainScreen[1].GetComponent<BoxCollider2D>().enabled = false;
		mainScreen[4].GetComponent<BoxCollider2D>().enabled = false;
		mainScreen[9].GetComponent<BoxCollider2D>().enabled = false;
		mainScreen[10].GetComponent<BoxCollider2D>().enabled = false;
		mainScreen[11].GetComponent<BoxCollider2D>().enabled = false;
		mainScreen[13].GetComponent<BoxCollider2D>().enabled = false;
		mainScreen[14].GetComponent<BoxCollider2D>().enabled = false;
		mainScreen[16].GetComponent<BoxCollider2D>().enabled = false;
	}
	
	public void EnableItems(){
		mainScreen[1].GetComponent<BoxCollider2D>().enabled = true;
		mainScreen[4].GetComponent<BoxCollider2D>().enabled = true;
		mainScreen[9].GetComponent<BoxCollider2D>().enabled = true;
		mainScreen[10].GetComponent<BoxCollider2D>().enabled = true;
		mainScreen[11].GetComponent<BoxCollider2D>().enabled = true;
		mainScreen[13].GetComponent<BoxCollider2D>().enabled = true;
		mainScreen[14].GetComponent<BoxCollider2D>().enabled = true;
		mainScreen[16].GetComponent<BoxCollider2D>().enabled = true;
	}
}
