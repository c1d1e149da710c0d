/*
 * On destroy, during gameplay or after a shock, a slowed timer's TempRate rises by 0.06, capped at
 * 1; for example, 0.97 becomes 1.
 */
using UnityEngine;

public class warp : MonoBehaviour {

	private timer Timer;
	private gamemanager GM;

	void Awake(){
		Timer = FindObjectOfType<timer>();
		GM = FindObjectOfType<gamemanager>();
	}

	void OnDestroy(){
		if(GM.Gameplay || GM.ShockUsed)
			Activate();
	}

	private void Activate(){
		if(Timer.Slowed){
			Timer.TempRate += 0.06f;
			if(Timer.TempRate > 1f)
				Timer.TempRate = 1f;
		}
	}

}
