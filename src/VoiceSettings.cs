/*
 * Two-button toggle for voice. Awake lights the label that matches audiomanager's stored value. A
 * click on either named collider, found by a 2D raycast, stores "true" or "false" through
 * SetVoice, plays a click and makes the chosen label white and the other OffColor.
 */
using UnityEngine;

public class VoiceSettings : MonoBehaviour {

	public GameObject[] button;
	public audiomanager AM;
	public Color OffColor;
	
	RaycastHit2D Hit;
	Ray Ray;

	void Awake()
	{
		AM = FindObjectOfType<audiomanager>();
		if (AM.VoiceEnabled == "true")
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
				if (Hit.collider.gameObject.name == "VON"){
					// Here the voice setting is applied before the click sound; the off button
					// plays the click first.
					AM.SetVoice("true");
					AM.PlaySound("click");
					button[0].GetComponent<TextMesh>().color = Color.white;
					button[1].GetComponent<TextMesh>().color = OffColor;
				}
				if (Hit.collider.gameObject.name == "VOFF"){
					AM.PlaySound("click");					
					AM.SetVoice("false");
					button[0].GetComponent<TextMesh>().color = OffColor;
					button[1].GetComponent<TextMesh>().color = Color.white;
				}
			}
		}
	}
}
