/*
 * Component with no behaviour of its own: its constructor, Start and Update are all empty.
 */
using UnityEngine;

public class flashParticle : MonoBehaviour {

	public flashParticle(){
	}
	void Start () {
	}
	
	void Update () {
	}
}
