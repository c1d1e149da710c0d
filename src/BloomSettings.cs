/*
 * Two-button toggle for the bloom effect. On load it highlights the button that matches the saved
 * profile value. On each click it casts a ray into 2D colliders and matches the hit object's name;
 * a hit stores the choice in the profile as a string, applies it to the camera and plays a click.
 */
using UnityEngine;

public class BloomSettings : MonoBehaviour {

	public GameObject[] button;
	public audiomanager AM;
	profiler profile;
	CameraHandler cam;
	public Color OffColor;

	RaycastHit2D Hit;
	Ray Ray;

	void Awake()
	{
		profile = FindObjectOfType<profiler>();
		AM = FindObjectOfType<audiomanager>();
		cam = FindObjectOfType<CameraHandler>();
		// Only the matching label is turned white; the other keeps its scene color until a click
		// sets it to OffColor.
		if (profile.Bloom == "true")
		{
			button[0].GetComponent<TextMesh>().color = Color.white;
		}
		else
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
			Hit = Physics2D.GetRayIntersection (Ray, Mathf.Infinity);
			
			if (Hit.collider) {
				if (Hit.collider.gameObject.name == "BON"){
					profile.Bloom = "true";
					cam.SetBloom(true);
					AM.PlaySound("click");
					button[0].GetComponent<TextMesh>().color = Color.white;
					button[1].GetComponent<TextMesh>().color = OffColor;
				}
				if (Hit.collider.gameObject.name == "BOFF"){
					AM.PlaySound("click");
					profile.Bloom = "false";
					cam.SetBloom(false);
					button[0].GetComponent<TextMesh>().color = OffColor;
					button[1].GetComponent<TextMesh>().color = Color.white;
				}
			}
		}
	}
}
