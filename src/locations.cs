/*
 * On Start, moves an object tagged textLeft or textRight to a fixed x that depends on the device
 * type, keeping its y. Other tags and other devices are left where they are.
 */
using UnityEngine;

public class locations : MonoBehaviour {

	public devices Device;

	void Start () {
		// Positions are mirrored pairs; for example, on IP5 a textLeft object goes to x -2.5 and a
		// textRight object to x 2.5.
		if(Device.GetDevice() == devices.Device.IP4){
			if(gameObject.tag == "textLeft")
				gameObject.transform.position = new Vector2 (-3f, gameObject.transform.position.y);
			else if (gameObject.tag == "textRight")
				gameObject.transform.position = new Vector2 (3f, gameObject.transform.position.y);
		}else if(Device.GetDevice() == devices.Device.IP5){
			if(gameObject.tag == "textLeft")
				gameObject.transform.position = new Vector2 (-2.5f, gameObject.transform.position.y);
			else if (gameObject.tag == "textRight")
				gameObject.transform.position = new Vector2 (2.5f, gameObject.transform.position.y);
		}else if(Device.GetDevice() == devices.Device.IPAD){
			// IPAD uses the widest spread, plus or minus 3.4.
			if(gameObject.tag == "textLeft")
				gameObject.transform.position = new Vector2 (-3.4f, gameObject.transform.position.y);
			else if (gameObject.tag == "textRight")
				gameObject.transform.position = new Vector2 (3.4f, gameObject.transform.position.y);
		}
	}

}
