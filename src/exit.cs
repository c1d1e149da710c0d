/*
 * Pause-menu button that quits the current round. It restores normal time, fades the dim overlay,
 * moves the pause menu off screen, reports a failure to the game manager and destroys the menu
 * half a second later.
 */
using UnityEngine;
using System.Collections;

public class exit : MonoBehaviour {

    public gamemanager GM;
    public GameObject pauseMenu;

    audiomanager AM;
    dim spawnDim;

    void Awake()
    {
        AM = FindObjectOfType<audiomanager>();
        GM = FindObjectOfType<gamemanager>();
    }

	void Start () {
        spawnDim = FindObjectOfType<dim>();
	}

    void OnMouseUp()
    {
       AM.PlaySound("click");

        // Must come before the coroutine starts, since WaitForSeconds counts scaled time and would
        // never finish at a time scale of 0.
        Time.timeScale = 1;
        spawnDim.FadeOut(0.5f);
        this.pauseMenu.transform.position = new Vector2(15, 0);
		GM.Fail();
        StartCoroutine("DestroySelf");

    }

	void OnApplicationPause(bool status)
	{
		if(status && GM.Gameplay)
		{
			gameObject.transform.position = new Vector2(0, gameObject.transform.position.y);
		}
	}

    IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(.5f);
        Destroy(this.pauseMenu);
    }
}
