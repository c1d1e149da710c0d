/*
 * Shows one of the sprites array's images on its SpriteRenderer, chosen by index through
 * SetSprite.
 */
using UnityEngine;

public class indicator : MonoBehaviour {

	public Sprite[] sprites;
	private SpriteRenderer Renderer;
	
	void Awake(){
		Renderer = gameObject.GetComponent<SpriteRenderer>();
	}

	void Update () {
	
	}

	public void SetSprite(int number){
		Renderer.sprite = sprites[number];
	}
}
