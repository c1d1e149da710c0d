/*
 * Closing button of the pause menu: it fades the dim out, then either resumes play and re-arms the
 * pause button, or returns to the results menu, and finally removes the menu.
 */
using UnityEngine;
using System.Collections;

public class resume : MonoBehaviour {

    public gamemanager GM;
    public GameObject pauseMenu;
    audiomanager AM;
    public GameObject startBtn;
	public pause Pause;
	timer Timer;
    RaycastHit2D Hit;
    Ray Ray;
	public dim spawnDim;

    void Awake()
    {
        AM = FindObjectOfType<audiomanager>();
        GM = FindObjectOfType<gamemanager>();
		Timer = FindObjectOfType<timer>();
		spawnDim = FindObjectOfType<dim>();
		Pause = FindObjectOfType<pause>();
    }

    void OnMouseUp()
    {
        AM.PlaySound("click");
        spawnDim.FadeOut(0.5f);

        if (Application.loadedLevelName == "Gameplay")
        {
            Pause.activated = true;
            // Timer.Slowed chooses between GM's two resume methods.
            if (!Timer.Slowed)
            {
                GM.resumeGamePause();
            }
            else
            {
                GM.resumeGameSlowed();
            }
        }
        else
        {
            Pause.BackToResults();
        }


        // The menu is moved off-screen to x = 15 at once and destroyed 0.3 seconds later.
        pauseMenu.transform.position = new Vector2(15, 0);
        StartCoroutine("DestroySelf");
    }

    IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy(pauseMenu);
    }
}
