/*
 * Pause button: a click, or the app going to the background during play, stops gameplay, fades in
 * the Dim overlay and spawns the pause menu prefab half a second later. Outside Gameplay, a click
 * instead disables the main menu items, and BackToResults re-enables them.
 */
using UnityEngine;
using System.Collections;

public class pause : MonoBehaviour {

	public GameObject pauseMenu;
	public gamemanager GM;
	public particlemanager PM;
	public GameObject Dim;
	GameObject spawnDim;
	GameObject menuSpawn;
	public GameObject startBtn;
	profiler Profile;
	public pause othermenu;
    public mainmenu menu;
    /// <summary>
    /// Arming flag: clicks in Gameplay are ignored while it is false, so the button cannot pause
    /// again until it is re-armed.
    /// </summary>
    public bool activated = false;
    audiomanager AM;
    
    void Awake()
    {
        AM = FindObjectOfType<audiomanager>();
        Profile = FindObjectOfType<profiler>();
    }

    void Start()
    {
        if (Application.loadedLevelName == "Gameplay")
        {
            gameObject.GetComponent<menuitem>().FadeIn(1f);
            if (!GM.Tutorial)
            {
                // Tutorial games never arm the button here; ActivatePause can arm it later with a
                // one-second delay.
                StartCoroutine(activate(3f));
            }
        }
    }

    void OnMouseUp()
    {
        if (Application.loadedLevelName == "Gameplay")
        {
            if (GM.Gameplay && activated && !GM.Tutorial)
            {
                GM.Gameplay = false;
                GM.PauseGame();
                activated = false;
                AM.PlaySound("click");
                // Dim is moved to the origin before fading so that it covers the screen.
                Dim.transform.position = new Vector2(0f, 0f);
				Dim.GetComponent<dim>().FadeIn(0.5f);
                StartCoroutine("showMenu");
				
            }
        }
        else
        {
            menu.DisableItems();
            Dim.transform.position = new Vector2(0f, 0f);
			Dim.GetComponent<dim>().FadeIn(0.5f);
            StartCoroutine("showMenu");


        }
    }

	public void ActivatePause()
	{
		StartCoroutine(activate(1f));
	}
	
	public void BackToResults()
	{
		StartCoroutine("EnableButtons");
		Profile.SaveData();
	}
	
	IEnumerator EnableButtons()
	{
		yield return new WaitForSeconds(0.5f);
		// mainmenu is looked up again here instead of relying on the inspector field.
		menu = FindObjectOfType<mainmenu>();
		menu.EnableItems();
	}
	

    IEnumerator showMenu()
    {
        yield return new WaitForSeconds(0.5f);

        if (Application.loadedLevelName == "Gameplay")
        {
            PM.DestroyParticles();
            // Time is frozen only after the wait, because a scaled WaitForSeconds would never
            // finish while timeScale is zero.
            Time.timeScale = 0;
        }

        
		menuSpawn = Instantiate(pauseMenu);
        menuSpawn.transform.position = new Vector2(0, pauseMenu.gameObject.transform.position.y);
    }

	
	IEnumerator activate(float time = 3f)
	{
		yield return new WaitForSeconds(time);
		activated = true;
		
		
	}
	
    void OnApplicationPause(bool status)
    {
        // Skips the activated check and the click sound, so backgrounding the app pauses play even
        // before the button is armed.
        if (status && Application.loadedLevelName == "Gameplay" && GM.Gameplay)
        {
            GM.Gameplay = false;
            GM.PauseGame();
            activated = false;
            Dim.transform.position = new Vector2(0f, 0f);
			Dim.GetComponent<dim>().FadeIn(0.5f);
            StartCoroutine("showMenu");
        }
    }


}
