/*
 * Pause menu component that finds the scene's game manager when it wakes.
 */
using UnityEngine;

public class pauseMenu : MonoBehaviour {

	public gamemanager GM;
	
	void Awake()
	{
		GM = FindObjectOfType<gamemanager>();
	}
}
