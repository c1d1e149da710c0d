/*
 * Controls one falling stone. Each enable sets its color, shows a matching blur and resets its
 * flags. Each frame it caps the fall speed, detects settling, and keeps the blur and selection
 * particle on the stone. Both destroy methods deactivate it and remove it from stonesInGame.
 */
using UnityEngine;
using System.Collections;

public class stones : MonoBehaviour {
	public particlemanager PM;
	public gamemanager GM;
	public GameObject FlashDim;
	public GameObject[] blurs;
	public GameObject[] blurInstances;

	private bonus Bonus;

	public Sprite selectionSprite;
	public Sprite[] stoneSprites;
	public ParticleSystem[] selParticles;

	public float bombRadius;

	private GameObject activeBlur;
	private Sprite orgSprite;
	private SpriteRenderer Renderer;
	private byte stoneColor;

	private bool falling;
	private bool selectable = true;
	private bool selected;

	private static System.Random rand = new System.Random();
	public bool Active;
	private bool bonusEnabled = true;
	private ParticleSystem selectionParticle;

	public byte StoneColor{
		get{return stoneColor;}
		set{stoneColor = value;}
	}

	private float vel;
	private Rigidbody2D currentRigidbody;

	public bool Falling{
		get{return falling;}
		set{falling = value;}
	}

	public bool Selectable{
		get {return selectable;}
		set {selectable = value;}
	}

	public bool Selected{
		get{return selected;}
		set{selected = value;}
	}

	public bool BonusEnabled{
		get {return bonusEnabled;}
		set {bonusEnabled = value;}
	}

	void Awake () {
		GM = FindObjectOfType<gamemanager>();
		PM = FindObjectOfType<particlemanager>();
		falling = true;
		Renderer = gameObject.GetComponent<SpriteRenderer>();
		currentRigidbody = gameObject.GetComponent<Rigidbody2D>();

		blurInstances = new GameObject[7];

		// One blur per color index 0 to 6 is made up front and kept inactive, so blurs needs at
		// least seven entries.
		for(int a = 0; a < 7; a++){
			blurInstances[a] = Instantiate (blurs[a]);
			blurInstances[a].SetActive(false);
		}
	}

	void OnEnable(){
		
		if(GM.Tutorial && selectionParticle){
			selectionParticle.GetComponent<Renderer>().sortingOrder = 12;	//order textbox and stone
		}
		
		orgSprite = Renderer.sprite;
		if(gameObject.tag == "bonus"){
			Bonus = GetComponent<bonus>();
			Bonus.Active = true;
			// Next(0,7) returns 0 to 6, so a bonus stone gets a new random color each time it is
			// enabled, and a new selection particle.
			stoneColor = (byte)rand.Next(0,7);
			if(selectionParticle)
				Destroy(selectionParticle.gameObject);
			Renderer.sprite = stoneSprites[StoneColor];
			// Colors 3 and 4 tint the second child SpriteRenderer grey at 0.4 and use the second
			// particle; all other colors use white and the first.
			if(stoneColor == 4 || stoneColor == 3){
				gameObject.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0.4f,0.4f,0.4f);
				selectionParticle = Instantiate (selParticles[1]);
			}else{
				gameObject.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(1f,1f,1f);
				selectionParticle = Instantiate (selParticles[0]);
			}
		}

		if(gameObject.tag == "block"){
			selectable = false;
			stoneColor = 7;
		}

		// Blocks (colour 7) have no blur among the seven.
		if(GM.Gameplay && StoneColor < blurInstances.Length){
			activeBlur = blurInstances[StoneColor];
			activeBlur.SetActive(true);
			activeBlur.transform.position = gameObject.transform.position;
			// Rotate adds a random 0 to 359 degrees to the current rotation each time the stone is
			// enabled.
			gameObject.transform.Rotate(0f,0f,Random.Range(0f,359f));
		}
		
		Renderer.sortingOrder = 3;
		// The start velocity of -0.061 lies outside the plus or minus 0.01 settle band in Update.
		gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0,-0.061f);
		
		// These reset the stone's state each time it is enabled; a block stays unselectable.
		falling = true;
		selectable = gameObject.tag != "block";
		selected = false;
		bonusEnabled = true;
		Active = true;
		currentRigidbody.isKinematic = false;
	}

	void Start () {
		// A bonus stone has had its particle made in OnEnable.
		if(!selectionParticle)
			selectionParticle = Instantiate(selParticles[0]);
	}

	void Update () {
		vel = currentRigidbody.velocity.y;
		if(activeBlur && activeBlur.activeInHierarchy)
			activeBlur.transform.position = gameObject.transform.position;
		
		// Downward speed is clamped to 6; upward speed is not limited.
		if (currentRigidbody.velocity.y < -6f) {
			currentRigidbody.velocity = new Vector2(currentRigidbody.velocity.x, -6f);
		}
		
		// A stone lands once its vertical speed is within 0.01 while physics still drives it, so a
		// kinematic stone stays marked as falling.
		if(falling && vel < 0.01f && vel > -0.01f && !currentRigidbody.isKinematic){
			falling = false;
			if(activeBlur)
				activeBlur.SetActive(false);
		}
		
		if(selectionParticle){
			selectionParticle.transform.position = gameObject.transform.position;
			selectionParticle.transform.rotation = gameObject.transform.rotation;
		}
	}

	public void Select(){
		// Blocks are never selectable, so this does nothing for them.
		if(selectable){
			if(GM.Tutorial){
				selectionParticle.GetComponent<Renderer>().sortingOrder = 12;	//order textbox and stone
			}
			if(selectionParticle)
				selectionParticle.Play();
			selected = true;
		}
	}

	public void Deselect(){
		// Deselect on an unselected stone does nothing.
		if(selected){
			if(selectionParticle){
				selectionParticle.Clear ();
				selectionParticle.Stop ();
			}
			selected = false;
		}
	}


	public void DestroySelf(){
		if(activeBlur)
			activeBlur.SetActive(false);
		PM.spawnExplosion(stoneColor, gameObject);
		PM.spawnPoints(gameObject);
		// Deactivation rather than destruction means OnEnable resets the stone if it is turned on
		// again.
		gameObject.SetActive(false);
		if(gameObject.tag == "bonus"){
			Bonus.ActivateBonus();
		}
		RemoveFromLists();

		if(selectionParticle){
			selectionParticle.Clear ();
			selectionParticle.Stop ();
		}
	}

	public void Activate(){
		StartCoroutine("setActive");
	}

	/// <summary>
	/// topcollider calls Activate once a stone leaves it below the bar; Active turns on 0.5 s
	/// later.
	/// </summary>
	IEnumerator setActive(){
		yield return new WaitForSeconds(0.5f);
		Active = true;
	}

	/// <summary>
	/// Unlike DestroySelf, this spawns no explosion and does not trigger a bonus.
	/// </summary>
	public void DestroySelfBomb(){
		if(activeBlur)
			activeBlur.SetActive(false);
		PM.spawnPoints(gameObject);
		if(selectionParticle){
			selectionParticle.Clear ();
			selectionParticle.Stop ();
		}
		gameObject.SetActive(false);
		RemoveFromLists();
	}
	
	private void RemoveFromLists(){
		GM.stonesInGame.Remove(gameObject);
	}
	void OnDestroy () {
	}
}
