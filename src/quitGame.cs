/*
 * Quits the application when a click on this object is released.
 */
using UnityEngine;

public class quitGame : MonoBehaviour {

    void OnMouseUp()
    {
        Application.Quit();
    }
}
