/*
 * A settled, active stone resting on this bar calls GM.Fail, and a stone that leaves it below the
 * bar is activated.
 */
using UnityEngine;

public class topcollider : MonoBehaviour {

	public gamemanager GM;
	public timer Timer;
	private stones Stone;
	
	void OnCollisionStay2D(Collision2D coll){
		//fail if a stone stays on top.
		if(coll.gameObject && coll.gameObject.tag == "stone" && !coll.gameObject.GetComponent<stones>().Falling && GM.EndGameDetect){
			Stone = coll.gameObject.GetComponent<stones>();
			// There is no fail while the timer is slowed, outside gameplay, or once a shock has
			// been used.
			if(Stone.Active && !Timer.Slowed && GM.Gameplay && !GM.ShockUsed && !Stone.Falling){
				GM.Fail();
			}
		}
	}

	void OnCollisionExit2D(Collision2D coll){
		//if stone is already below bar: activate
		if(coll.collider && coll.collider.gameObject.tag == "stone"){
			if ( coll.collider.gameObject.transform.position.y < gameObject.transform.position.y){
				coll.collider.gameObject.GetComponent<stones>().Activate();
			}
		}
	}
}
