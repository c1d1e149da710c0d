/*
 * A coroutine polls a static queue of stone colors. For each color it freezes the stones, spawns a
 * dim overlay, and draws stones of that color on top. Half a second later it chains flash
 * particles between them, destroys each one and adds a point per stone. StormActive stays set on
 * the game manager throughout, and ContinueFromFlash is called once the queue is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class shockEffect : MonoBehaviour {
	private gamemanager GM;
	private audiomanager AM;
	private scoremanager SM;

	public GameObject FlashDim;
	private GameObject DimSpawn;

	public GameObject flashParticle;
	
	public GameObject flashParticleSpawn;
	
		
	private List<GameObject> destroyedStones;
	#pragma warning disable 414
	/// <summary>
	/// Shared by every instance: the constructor replaces it with a one-color list, and the
	/// coroutine clears it after each run.
	/// </summary>
	static List<byte> colors = new List<byte>();
	#pragma warning restore 414
	float Distance;
	float Direction;

	Vector2 Heading;

	private List<Vector2> flashPos;
	private byte shockColor;

	public shockEffect(byte s){
		colors = new List<byte>();
		colors.Add(s);
	}

	void Awake(){

	}

	void Start(){
		GM = FindObjectOfType<gamemanager>();
		AM = FindObjectOfType<audiomanager>();
		SM = FindObjectOfType<scoremanager>();
		// An effect created while a storm is running never starts its own loop.
		if(!GM.StormActive)
			//only start effect if no other is active;
			StartCoroutine("ActivateShock");
	}

	public void StartEffect(byte color){
	}

	IEnumerator ActivateShock(){
		while(true){
			if(colors.Count > 0){
				foreach(byte color in colors){
					shockColor = color;
					GM.StormActive = true;
					
					GameObject[] _stones = GM.stonesInGame.ToArray();
					// Stones freeze one at a time, 0.013 s apart, from the end of the list; for
					// example, 40 stones take about 0.52 s.
					for(int i = _stones.Length-1; i >= 0; i--){
						_stones[i].GetComponent<Rigidbody2D>().isKinematic = true;
						yield return new WaitForSeconds(0.013f);
					}
					GM.PrepareForShock();
					DimSpawn = Instantiate(FlashDim);
					DimSpawn.transform.position = new Vector2(0,0);
					DimSpawn.GetComponent<dim>().FadeIn(0.5f);
					
					flashPos = new List<Vector2>();
					destroyedStones = new List<GameObject>();
					// Sorting order 11 draws matching stones above sprites of lower order; stones
					// are given order 3 when enabled.
					for(int i = 0; i < GM.stonesInGame.Count; i++){
						if(GM.stonesInGame[i]){
							stones stoneClass = GM.stonesInGame[i].GetComponent<stones>();
							if(stoneClass.StoneColor == shockColor){
								stoneClass.GetComponent<Renderer>().sortingOrder = 11;
							}
						}
					}

					yield return new WaitForSeconds(0.5f);


					// Both lists are filled in the same order, so index i is the same stone in
					// flashPos and destroyedStones.
					for(int i = 0; i < GM.stonesInGame.Count; i++){
						if(GM.stonesInGame[i]){
							stones stoneClass = GM.stonesInGame[i].GetComponent<stones>();
							if(stoneClass.StoneColor == shockColor){
								if(stoneClass.name.StartsWith("shock"))
									stoneClass.GetComponent<bonus>().Active = false;
								flashPos.Add(GM.stonesInGame[i].transform.position);
								destroyedStones.Add(GM.stonesInGame[i]);
							}
						}
					}
					
					for(int i = 0; i < flashPos.Count; i++){
						AM.PlaySound("shock");
						
						// Each flash links a stone to the next one, so n stones give n-1 flashes,
						// each with a length scale of distance/5.
						if(i < flashPos.Count-1){
							Vector2 s1 = flashPos[i];	//one stone
							Vector2 s2 = flashPos[i+1];	//second stone
							
							//calculate distance
							Distance = Vector2.Distance(s1,s2);
							Heading = s1 - s2;
							
							//find difference
							float xDifference = Mathf.Abs(s1.x-s2.x);
							float yDifference = Mathf.Abs(s1.y-s2.y);
							
							//instantiate effect
							flashParticleSpawn = GameObject.Instantiate (flashParticle);
							
							//calculate lenghtscale
							flashParticleSpawn.GetComponent<ParticleSystemRenderer>().lengthScale = Distance/5f;
							
							//calculate direction
							Direction = Mathf.Rad2Deg * Mathf.Atan2 (yDifference,xDifference);
							
							//rotate the effect
							if(s1.x > s2.x){
								// The flash sits at the stone further right (s2 on a tie) and is
								// tilted by the angle between the two stones. For example, with s1
								// (2,2) and s2 (0,0), Direction is 45 and the flash sits at s1
								// rotated +45.
								if(s1.y > s2.y){
									flashParticleSpawn.transform.position = s1;
									flashParticleSpawn.transform.Rotate(0,0,Direction);
								}else{
									flashParticleSpawn.transform.position = s1;
									flashParticleSpawn.transform.Rotate(0,0,-Direction);
								}
								yield return new WaitForSeconds(0.1f);
							}else{
								if(s1.y > s2.y){
									flashParticleSpawn.transform.position = s2;
									flashParticleSpawn.transform.Rotate(0,0,-Direction);
								}else{
									flashParticleSpawn.transform.position = s2;
									flashParticleSpawn.transform.Rotate(0,0,Direction);
								}
								yield return new WaitForSeconds(0.1f);
							}
						}
						if(destroyedStones[i]){
							// DestroySelf removes the stone from the list again; that second
							// Remove finds nothing.
							GM.stonesInGame.Remove(destroyedStones[i]);
							destroyedStones[i].GetComponent<stones>().DestroySelf();
						}
						SM.ActualScore += 1;	//increase score by one for each destroyed stone
					}
					
					if(DimSpawn){
						DimSpawn.GetComponent<dim>().FadeOut(0.5f);
					}
					
					destroyedStones.Clear();
					flashPos.Clear();
				}
				// Runs once after all queued colors are handled, and the cleared queue then leaves
				// the loop idle.
				GM.ContinueFromFlash();
				colors.Clear();
			}
			yield return null;
		}
	}

	/// <summary>
	/// Retries every 0.1 s until no storm is active, then starts the shock loop.
	/// </summary>
	IEnumerator waitForShock(){
		//Wait until a storm is finished and call activate Shock
		while(GM.StormActive){
			//wait an retry
			yield return new WaitForSeconds(0.1f);
		}
		StartCoroutine("ActivateShock");
	}
}
