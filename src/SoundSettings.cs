/*
 * Two-button toggle for sound effects. Awake highlights the label that matches audiomanager's
 * stored string. Each click is resolved by a 2D raycast and the hit object's name; it then calls
 * SetSound with "true" or "false", plays a click and recolors both labels.
 */
using UnityEngine;

public class SoundSettings : MonoBehaviour {

	public GameObject[] button;
	public audiomanager AM;
	public Color OffColor;

	RaycastHit2D Hit;
	Ray Ray;

	void Awake()
	{
		AM = FindObjectOfType<audiomanager>();
		if (AM.SoundEnabled == "true")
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
			Hit = Physics2D.GetRayIntersection (Ray, Mathf.Infinity);
			
			if (Hit.collider) {
				if (Hit.collider.gameObject.name == "FXON"){
					// On this button the setting is changed before the click sound is played; the
					// off button does the reverse.
					AM.SetSound("true");
					AM.PlaySound("click");
					button[0].GetComponent<TextMesh>().color = Color.white;
					button[1].GetComponent<TextMesh>().color = OffColor;
				}
				if (Hit.collider.gameObject.name == "FXOFF"){
					AM.PlaySound("click");
					
					AM.SetSound("false");
					button[0].GetComponent<TextMesh>().color = OffColor;
					button[1].GetComponent<TextMesh>().color = Color.white;
				}
			}
		}
	}
}
