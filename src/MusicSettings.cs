/*
 * Two-button toggle for music. Awake highlights the button that matches audiomanager's stored
 * string. A click found by a 2D raycast plays a click sound, passes "true" or "false" to SetMusic
 * and swaps which label is white and which uses OffColor.
 */
using UnityEngine;

public class MusicSettings : MonoBehaviour {

	public GameObject[] button;
	public audiomanager AM;
	public Color OffColor;

	RaycastHit2D Hit;
	Ray Ray;

	void Awake()
	{
		AM = FindObjectOfType<audiomanager>();
		if (AM.MusicEnabled == "true")
		{
			button[0].GetComponent<TextMesh>().color = Color.white;
		}else
		{
			button[1].GetComponent<TextMesh>().color = Color.white;

		}
	}

    void Start() 
    {
	}
	
	void Update () 
    {
		if (Input.GetMouseButtonDown(0)) {
			Ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// The ray is tested against 2D colliders at unlimited depth, and buttons are told
			// apart only by their object names.
			Hit = Physics2D.GetRayIntersection (Ray, Mathf.Infinity);
			
			if (Hit.collider) {
				if (Hit.collider.gameObject.name == "MON"){
					AM.PlaySound("click");
					
					AM.SetMusic("true");
					button[0].GetComponent<TextMesh>().color = Color.white;
					button[1].GetComponent<TextMesh>().color = OffColor;
				}
				if (Hit.collider.gameObject.name == "MOFF"){
					AM.PlaySound("click");

					AM.SetMusic("false");
					button[0].GetComponent<TextMesh>().color = OffColor;
					button[1].GetComponent<TextMesh>().color = Color.white;
				}
			}
		}
	}
}
