/*
 * Base for fading scene items. Each item records its starting color, hides itself at once, and
 * fades its alpha toward 1 or 0 in a coroutine. Particle-tagged items fade their system's start
 * color instead. In the Gameplay scene, items with text, GUI, stone, particle or tutorialStone
 * tags fade in by themselves.
 */
using UnityEngine;
using System.Collections;

public class menuitem : MonoBehaviour {

	private Color orgColor;

	public bool Enabled = false;

	/// <summary>
	/// The color is captured before Hide zeroes the alpha, so later hides keep the original RGB.
	/// </summary>
	void Awake(){
		orgColor = transform.GetComponent<Renderer>().material.color;
		Hide();
	}

	void Start () {
		if(Application.loadedLevelName == "Gameplay"){
			if(gameObject.tag.StartsWith("text") || gameObject.tag == "GUI" || gameObject.tag == "stone" || gameObject.tag == "particle" || gameObject.tag == "tutorialStone"){
				FadeIn(1f);
			}
		}
	}

	public void FadeIn(float time){
		StartCoroutine(FadeTo(1f, time));
	}

	public void FadeOut(float time){
		StartCoroutine(FadeTo(0f, time));
	}

	public void Hide(){
		transform.GetComponent<Renderer>().material.color = new Color(orgColor.r, orgColor.g,orgColor.b,0);
	}

	/// <summary>
	/// Alpha moves linearly from its current value to aValue over aTime seconds; for example, with
	/// aTime 1 at 60 fps, t grows about 1/60 per frame. The loop's last lerp uses t below 1, so the
	/// line after the loop sets the exact target.
	/// </summary>
	IEnumerator FadeTo(float aValue, float aTime) {
		float alpha;
		if(gameObject.tag == "particle")
			alpha = gameObject.GetComponent<ParticleSystem>().startColor.a;
		else
			alpha = transform.GetComponent<Renderer>().material.color.a;
		 float t = 0.0f;
		Color newColor;
        while (t < 1.0f)
        {
			if(gameObject.tag == "particle"){
				newColor = new Color(gameObject.GetComponent<ParticleSystem>().startColor.r, 
				                                          gameObject.GetComponent<ParticleSystem>().startColor.g, 
				                                          gameObject.GetComponent<ParticleSystem>().startColor.b, 
				                                          Mathf.Lerp(alpha, aValue, t));
				gameObject.GetComponent<ParticleSystem>().startColor = newColor;
			}else{
	            	newColor = new Color(transform.GetComponent<Renderer>().material.color.r, 
		                                          transform.GetComponent<Renderer>().material.color.g, 
		                                          transform.GetComponent<Renderer>().material.color.b, 
		                                          Mathf.Lerp(alpha, aValue, t));
				transform.GetComponent<Renderer>().material.color = newColor;
			}
            yield return null;
            t += Time.deltaTime / aTime;
        }
		newColor = new Color(transform.GetComponent<Renderer>().material.color.r, 
		                     transform.GetComponent<Renderer>().material.color.g, 
		                     transform.GetComponent<Renderer>().material.color.b, 
		                     aValue);
		transform.GetComponent<Renderer>().material.color = newColor;
    }
}
