/*
 * Destroys any object whose 2D collider hits this object's collider.
 */
using UnityEngine;

public class destroyCollider : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject)
			Destroy(coll.gameObject);
	}
}
