/*
 * Play button on the main menu. It ignores clicks for the first second; after that, a click fades
 * out the main menu and loads the Gameplay scene 1.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class btnPlay : menuitem {

    ADManager ADM;
    public mainmenu menu;
    bool active;
    public share_fb FB;
    public share_tw TW;

    public bool Active
    {
        get
        {
            return active;
        }
        set
        {
            active = value;
        }
    }

    void Awake()
    {
        ADM = FindObjectOfType<ADManager>();
    }


    void Start()
    {
        StartCoroutine("Enable");
    }

    void OnMouseUp()
    {
        if (Active)
        {
            menu.fadeOut("main");
            StartCoroutine("StartGame");
            // Disabling the component does not stop the StartGame coroutine already running, which
            // still loads the scene.
            this.enabled = false;
        }
    }

    IEnumerator Enable()
    {
        yield return new WaitForSeconds(1);
        Active = true;
    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(1.1f);
        Active = false;
        Application.LoadLevel("Gameplay");

    }
}
