/*
 * Runs one play session of a stone-matching game. It lays out a starting grid, then drops stones
 * from above at the timer's spawn rate, and the player drags across four stones of one color to
 * clear them. Update raycasts the held pointer and calls SelectStone; the fourth pick starts the
 * destroy coroutine, which runs CheckBonuses and then DestroySelected. Flags such as gameplay,
 * selectable, shockUsed, spawnRunning and endGameDetect pass state between the spawn loop, the
 * pause and resume calls, the shock sequence and Fail. Fail stops every coroutine, clears the
 * board, keeps the top three scores and saves the profile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class gamemanager : MonoBehaviour {

	public gamecenter GC;
	public profiler Profile;
	public ADManager ADM;
	public scoremanager SM;
	public audiomanager AM;
	public objectpoolmanager POOL;

	private AppHandler AH;

	public GameObject[] GUIItems;
	public GameObject TutorialText;
	public GameObject TutorialTextSpawn;
	public GameObject[] Stones;
	public GameObject Bomb;
	public GameObject Gravity;
	public GameObject Block;
	public GameObject Cross;
	public GameObject Shock;
	public GameObject Multi;
	public GameObject Indicator;
	public GameObject Dim;
	public GameObject FlashDim;
	public GameObject flashParticle;
	public GameObject flashParticleSpawn;
	public GameObject goText;
	public GameObject Great;
	public GameObject Excelent;
	public GameObject Amazing;
	public GameObject GameOver;
	public pause Pause;
	public bestScoreColor BestScoreColor;
	public bestScoreColor BestScoreValue;
	/// <summary>
	/// Stones picked in the current selection, in pick order. It is replaced by a new list after
	/// every clear or deselect.
	/// </summary>
	public List<GameObject> stonesSelected;
	/// <summary>
	/// Created in Start only when the profile marks a first game, so firstSpawn and ShowTutorial
	/// use it only in that case.
	/// </summary>
	private List<GameObject> stonesTutorial;
	/// <summary>
	/// Every stone placed by firstSpawn or spawnStone. DestroySelected removes cleared stones, and
	/// stonesOut empties the board from it.
	/// </summary>
	public List<GameObject> stonesInGame;
	/// <summary>
	/// One indicator object per selected stone, created in SelectStone.
	/// </summary>
	private List<GameObject> indicators;
	/// <summary>
	/// Holds the profile's best, second and third scores. Fail adds the final score as a fourth
	/// entry.
	/// </summary>
	private List<int> bestScores;
	public TextMesh Multiplier;
	public TextMesh MultiplierTimer;
	public TextMesh BestScore;
	public cross CrossBtn;
	public timer Timer;
	public devices Device;
	
	private stones stoneClass;
	
	private GameObject spawnedStone;
	public GameObject shockStone;
	public List<GameObject> destroyedStones;
	

	private bool gameplay;
	private bool spawnBomb;
	private bool bombUsed;
	private bool spawnGravity;
	private bool gravityUsed;
	private bool spawnShock;
	private bool shockUsed;
	private bool spawnMulti;
	private bool dingUsed;
	private bool tutorial;
	private bool shockWithBomb;
	private bool touched;
	private bool fromMenu;
	private bool selectable;
	private bool stormActive;
	private bool bonusUsed;
	private bool endGameDetect;
	private bool gameover;
	/// <summary>
	/// True until the spawn coroutine first runs. It gates the setup in Awake and Start and the
	/// one-time "go" intro in spawn.
	/// </summary>
	private bool build = true;
	/// <summary>
	/// Set by SelectStone and cleared on pointer release. While it is true, touching another color
	/// inside the same drag is ignored instead of clearing the selection.
	/// </summary>
	private bool colorLocked = true;

	private byte selectedStones;
	private byte bombsInCombo;
	private byte selectedColor;
	private byte stoneColor;
	private byte destroyedColor;
	private byte spawnCount;
	private byte bonusesCount;


	/// <summary>
	/// Keeps StartSpawn from starting a second spawn coroutine while one is running.
	/// </summary>
	private bool spawnRunning;
	/// <summary>
	/// Wait read by the spawn coroutine before it drops its first stone.
	/// </summary>
	private float delay;

	private Vector2 stoneSpawnPos;
	private Vector2 lastSelected;

	private RaycastHit2D Hit;
	private Ray Ray;

	/// <summary>
	/// Score snapshot taken before a combo or shock. scoreIncrease is the current score minus this
	/// value.
	/// </summary>
	private int tempScore;
	private int scoreIncrease;
	/// <summary>
	/// Color of the last completed four. DestroySelected hands it on as destroyedColor when a shock
	/// is used.
	/// </summary>
	private int lastFinishedColor = -1;

	/// <summary>
	/// Per-bonus counters, each raised once per spawned stone by GenerateBonusStone and reset when
	/// that bonus drops.
	/// </summary>
	private int _bombCounter;
	private int _lowGravityCounter;
	private int _slowTimeCounter;
	private int _chainCounter;
	private int _blockCounter;
	private int _crossCounter;


	/// <summary>
	/// Until a bonus has dropped once, it drops at a fixed counter value instead of by cooldown and
	/// chance.
	/// </summary>
	private bool _firstBombDropped;
	private bool _firstLowGravityDropped;
	private bool _firstSlowTimeDropped;
	private bool _firstChainDropped;
	private bool _firstBlockDropped;
	private bool _firstCrossDropped;

	/// <summary>
	/// Exclusive upper bounds passed to Random.Range in GenerateBonusStone.
	/// </summary>
	private int BlockChance = 20;
	private int BombChance = 20;
	private int SlowTimeChance = 20;
	private int LowGravityChance = 20;
	private int ChainChance = 20;
	private int CrossChance = 20;


	/// <summary>
	/// A counter must pass its cooldown before a random drop is possible. Passing the matching max
	/// value forces a drop.
	/// </summary>
	private int BlockCooldown = 35;
	private int BombCooldown = 35;
	private int SlowTimeCooldown = 35;
	private int LowGravityCooldown = 35;
	private int ChainCooldown = 35;
	private int CrossCooldown = 35;

	private int BlockCooldownMax = 50;
	private int BombCooldownMax = 50;
	private int SlowTimeCooldownMax = 50;
	private int LowGravityCooldownMax = 50;
	private int ChainCooldownMax = 50;
	private int CrossCooldownMax = 50;

	private System.Random rand = new System.Random();


	public bool Gameplay {
		get { return gameplay; }
		set { gameplay = value; }
	}

	public bool EndGameDetect {
		get { return endGameDetect; }
		set { endGameDetect = value; }
	}

	public Vector2 LastSelected {
		get { return lastSelected; }
		set { lastSelected = value; }
	}

	public byte BombsInCombo {
		get { return bombsInCombo; }
		set { bombsInCombo = value; }
	}

	public bool SpawnBomb {
		get { return spawnBomb; }
		set { spawnBomb = value; }
	}

	public bool SpawnGravity {
		get { return spawnGravity; }
		set { spawnGravity = value; }
	}

	public bool SpawnShock {
		get { return spawnShock; }
		set { spawnShock = value; }
	}

	public bool ShockUsed {
		get { return shockUsed; }
		set { shockUsed = value; }
	}

	public bool SpawnMulti {
		get { return spawnMulti; }
		set { spawnMulti = value; }
	}

	public bool BombUsed {
		get { return bombUsed; }
	}

	public byte DestroyedColor {
		get { return destroyedColor; }
		set { destroyedColor = value; }
	}

	public byte SelectedStones {
		get { return selectedStones; }
	}

	public bool Tutorial {
		get { return tutorial; }
		set { tutorial = value; }
	}

	public bool ShockWithBomb {
		get { return shockWithBomb; }
		set { shockWithBomb = value; }
	}

	public bool IsGameOver {
		get { return gameover; }
		set { gameover = value; }
	}
	
	public bool StormActive {
		get { return stormActive; }
		set { stormActive = value; }
	}

	public byte BonusesCount {
		get { return bonusesCount; }
		set { bonusesCount = value; }
	}

	#region Unity Functions

	/// <summary>
	/// Finds the managers by type; Start needs Profile and the others. Awake also resets every
	/// bonus counter, chance, cooldown and first-drop flag for the new session.
	/// </summary>
	void Awake () {

		if (build) {
			
			GC = FindObjectOfType<gamecenter>();
			Profile = FindObjectOfType<profiler>();
			ADM = FindObjectOfType<ADManager>();
			AH = FindObjectOfType<AppHandler>();
			POOL = FindObjectOfType<objectpoolmanager>();

			Profile.SetInGameMusic();

			#region variables for bonus buffs
			//sets
			_blockCounter = 0;
			_bombCounter = 0;
			_lowGravityCounter = 0;
			_slowTimeCounter = 0;
			_chainCounter = 0;
			_crossCounter = 0;

			//values drop chance
			BlockChance = 20;
			BombChance = 20;
			SlowTimeChance = 20;
			LowGravityChance = 20;
			ChainChance = 20;
			CrossChance = 20;

			//Cooldown 
			BlockCooldown = 35;
			BombCooldown = 35;
			SlowTimeCooldown = 35;
			LowGravityCooldown = 35;
			ChainCooldown = 35;
			CrossCooldown = 50;


			#endregion
			#region first game
			//Sets
			_firstBlockDropped = false;
			_firstBombDropped = false;
			_firstLowGravityDropped = false;
			_firstSlowTimeDropped = false;
			_firstChainDropped = false;
			_firstCrossDropped = false;

			#endregion
			#region max 
			//Cooldown Max
			BlockCooldownMax = 60;
			BombCooldownMax = 60;
			SlowTimeCooldownMax = 60;
			LowGravityCooldownMax = 60;
			ChainCooldownMax = 60;
			CrossCooldownMax = 80;
			#endregion
		}
	}

	
	void Start () {
		
		// Caps rendering at 60 fps and keeps the game running when the window loses focus.
		Application.targetFrameRate = 60;
		Application.runInBackground = true;
		
		if (build) {
			Profile.LoadData();
			// FirstGame is kept as the text "true" or "false", not as a bool.
			if(Profile.FirstGame == "true") {
				stonesTutorial = new List<GameObject>();
			}
			
			//povecavam analitiku
			Profile.GamesCount++;
			
			//updatujem labelu high score-a
			byte _bestScoreLength = (byte)Mathf.Floor(Mathf.Log10(Profile.BestScore)+1);
			switch (_bestScoreLength) {
			case 0: BestScore.text = "00000" + Profile.BestScore.ToString(); break;
			case 1: BestScore.text = "00000" + Profile.BestScore.ToString(); break;
			case 2: BestScore.text = "0000" + Profile.BestScore.ToString(); break;
			case 3: BestScore.text = "000" + Profile.BestScore.ToString(); break;
			case 4: BestScore.text = "00" + Profile.BestScore.ToString(); break;
			case 5: BestScore.text = "0" + Profile.BestScore.ToString(); break;
			default : BestScore.text = Profile.BestScore.ToString(); break;
			}
			
			//podesavam audio source
			Profile.GetComponent<AudioSource>().volume = 0;
			StartCoroutine ("UpdateAudio");
		}
		
		//initategujem reklame...
		if(Profile.FirstGame != "true") {
			ADM.RequestInterstitial();
		}
		
		//initategujem liste
		stonesSelected = new List<GameObject>();
		destroyedStones = new List<GameObject>();
		stonesInGame = new List<GameObject>();
		indicators = new List<GameObject>();
		bestScores = new List<int>();
		
		//setujem da nije still ding namesten
		dingUsed = false;
		IsGameOver = false;
		
		//resuem timera
		Timer.UpdateSpeed();
		
		//initategujem bestove rezultate
		bestScores.Add((int)Profile.BestScore);
		bestScores.Add(Profile.SecondBest);
		bestScores.Add(Profile.ThirdBest);
		
		//pocinjem prvi spawn
		StartCoroutine ("firstSpawn");
	}
	
	#endregion
	
	#region Tutorial
	
	/// <summary>
	/// Waits one second, then raises the dim panel and tutorial text. The preset stones move to
	/// sorting order 11 and are retagged, so Update's tutorial branch accepts only them. Spawning
	/// begins when DestroySelected clears them and calls StartSpawn.
	/// </summary>
	IEnumerator ShowTutorial () {
		
		yield return new WaitForSeconds(1);
		
		tutorial = true;
		
		//pripremam TOP dim panel
		FlashDim.transform.position = new Vector2(0, 0);
		FlashDim.GetComponent<dim>().FadeIn(.5f);
		
		//spawnam text menu
		TutorialTextSpawn = Instantiate(TutorialText);
		TutorialTextSpawn.transform.position = new Vector2 (0, 0);
		TutorialTextSpawn.GetComponent<Renderer>().sortingOrder = 11;
		
		//reprodukujem tutorial zvuk
		AM.PlayVoice("tutorial");
		
		//stoneovima namestam SortingOrder  tako da budu na vrhu iznad sve
		foreach(GameObject _stone in stonesTutorial) {
			_stone.GetComponent<Renderer>().sortingOrder = 11;
			_stone.tag = "tutorialStone";
		}
		
		gameplay = true;
		
	}
	
	#endregion
	
	#region Update
	
	/// <summary>
	/// Runs every frame. While gameplay is true and the button is held, it raycasts from the
	/// pointer and grows the selection.
	/// </summary>
	void Update () {
		
		if (gameplay) {
			
			if(Input.GetMouseButton(0)) {
				
				Ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				Hit = Physics2D.GetRayIntersection(Ray, Mathf.Infinity);
				
				if(Hit.collider) {
					
					if(Hit.collider.tag == "stone" || Hit.collider.tag == "bonus" || Hit.collider.tag == "tutorialStone") {
						
						// The count is re-read from the list each frame, so it matches after
						// DeselectStones or DestroySelected replace the list.
						selectedStones = (byte)stonesSelected.Count;
						
						if(!Tutorial) {
							// touched stays true from a completed four until release, so one drag
							// cannot begin a second combo.
							if(selectedStones < 4 && touched == false) {
								
								//uzimam stone klasu od kamena koji sam uhvatio
								stones _stone = Hit.collider.GetComponent<stones>();
								stoneColor = _stone.StoneColor;
								
								//ako nije selektovan i moguce je odabrati
								if(!_stone.Selected && selectable) {
									
									//ako nije selektovan nijedan fantazin ILI ako je odabrana boja isti
									if(selectedStones == 0 || selectedColor == stoneColor) {
										SelectStone(_stone);
									}
									//u suprotnom deselektujem odbarne stonove
									else if(!colorLocked) {
										DeselectStones();
									}
									
									//ako je odabrano vsi oni stonovi koje je EXPL
									if(selectedStones == 4) {
										
										lastSelected = _stone.transform.position;
										lastFinishedColor = selectedColor;
										
										touched = true;
										colorLocked = false;
										
										StartCoroutine("destroy");
									}
								}
							}
						}
						
						#region Tutorial
						
						else {
							// The tutorial branch accepts only the retagged stones and does no
							// color check.
							if(selectedStones < 4 && Hit.collider.tag == "tutorialStone") {
								
								stones _stone = Hit.collider.GetComponent<stones>();
								
								if(!_stone.Selected) {
									_stone.Select();
									selectedStones++;
									selectedColor = stoneColor;
									
									stonesSelected.Add(Hit.collider.gameObject);
									Hit.collider.GetComponent<stones>().Select();
									
									if(selectedStones < 4) {
										AM.PlaySound("select");
									}
								}
								
								if(selectedStones == 4) {
									lastFinishedColor = selectedColor;
									colorLocked = false;
									StartCoroutine("destroy");
								}
							}
						}
						#endregion
					}
				}
			}
			
			// Release unlocks both the touch guard and the color lock, so a kept selection can be
			// extended or replaced on the next touch.
			if(Input.GetMouseButtonUp(0)) {
				touched = false;
				colorLocked = false;
			}
		}
	}
	
	/// <summary>
	/// Adds one stone to the selection and places its indicator. The x position is -1.736 +
	/// (n-1)*1.16: the first indicator sits at -1.736 and the fourth at 1.744.
	/// </summary>
	void SelectStone(stones target) {
		
		colorLocked = true;
		
		//povecavam varijablu koliko je stone selektovano
		selectedStones++;
		selectedColor = stoneColor;
		
		//dodajem stone u selected listu
		stonesSelected.Add(target.gameObject);
		target.Select();
		
		AM.PlaySound("select");
		
		//selectujem cross ako vec to nisam uradio
		CrossBtn.Select();
		
		
		//spawnam indicator (doljnje 3 (tri) vertikalne elipse:)
		indicators.Add(Instantiate(Indicator, new Vector3(-1.736F + (selectedStones - 1) * 1.16F, -9.735F, 0), Quaternion.identity));
		indicators[indicators.Count - 1].GetComponent<indicator>().SetSprite(selectedColor);
	}
	
	#endregion
	
	#region destroy
	/// <summary>
	/// The first pass finds stones whose names start with "bomb", marks each as in combo and
	/// deactivates every bomb after the first; two bombs give bombsInCombo 2 with the second
	/// inactive. The second pass records which bonus kinds were used and keeps the shock stone.
	/// </summary>
	void CheckBonuses() {
		
		//setujem bombs in combo
		for(int  i =0; i < stonesSelected.Count; i++) {
			
			GameObject _iThStone = stonesSelected[i];
			if(_iThStone) {
				
				if(_iThStone.name.StartsWith("bomb")) {
					bonusUsed = true;
					_iThStone.GetComponent<bonus>().InCombo = true;
					bombsInCombo++;
					
					if(bombsInCombo > 1) {
						_iThStone.GetComponent<bonus>().Active = false;
					}
				}
			}
		}
		
		//setujem bombs and gravity used
		
		for(int i = 0; i < stonesSelected.Count; i ++) {
			
			GameObject _iThStone = stonesSelected[i];
			
			if(_iThStone) {
				if(_iThStone.tag == "bonus") {
					bonusUsed = true;
					
					if(_iThStone.name.StartsWith("bomb")) {
						
						bombUsed = true;
					}
					else if(_iThStone.name.StartsWith("gravity")) {
						
						gravityUsed = true;
					}
					else if(_iThStone.name.StartsWith("shock")) {
						
						shockStone = _iThStone.gameObject;
						shockUsed = true;
					}
				}
			}
			
			// Checked inside the loop, so the flag is set as soon as both a bomb and a shock have
			// been seen.
			if(bombUsed && shockUsed) {
				shockWithBomb = true;
			}
		}
		
		if(bonusUsed) {
			tempScore = SM.GetScore();
		}
		
		DestroySelected();
	}
	
	/// <summary>
	/// Without a shock, every selected stone is removed from stonesInGame and destroyed. With a
	/// shock, only the shock stone is destroyed here, and the last finished color is passed on as
	/// destroyedColor.
	/// </summary>
	void DestroySelected() {

		if(!ShockWithBomb) {
			tempScore = SM.GetScore();
		}
		
		if(!shockUsed) {
			for (byte i=0; i < stonesSelected.Count; i++) {	
				GameObject _stone = stonesSelected[i];
				stonesInGame.Remove(_stone);
				_stone.GetComponent<stones>().DestroySelf();
			}
		}
		else {
			destroyedColor = (byte)lastFinishedColor;
			stonesInGame.Remove(shockStone);
			shockStone.GetComponent<stones>().DestroySelf();
		}
		
		
		for (byte i=0; i < indicators.Count; i++) {	
			Destroy(indicators[i]);
		}
		
		// Resets the selection state, so the next touch starts a fresh combo.
		selectedStones = 0;
		selectedColor = 0;
		bombsInCombo = 0;
		indicators = new List<GameObject>();
		stonesSelected = new List<GameObject>();
		
		if(!Tutorial) {
			// The high-score voice plays at most once per game through dingUsed, and only if an
			// earlier best above zero exists.
			if(SM.GetScore() > Profile.BestScore && Profile.BestScore > 0 && !dingUsed) {
				if(!gameover) {
					AM.PlayVoice("highscore");
				}
				dingUsed = true;
			}
		}
		else {
			// StartCoroutine runs spawn up to its first wait, so spawn captures the one-second
			// delay before delay is set back to 0.
			delay = .5f;
			FlashDim.GetComponent<dim>().FadeOut(delay);
			TutorialTextSpawn.GetComponent<menuitem>().FadeOut(.5f);
			delay = 1;
			StartSpawn();
			delay = 0;
		}
		
		// Gameplay is not restored during a shock or slow time; those paths restore it themselves.
		if(!gameplay && !shockUsed && !Timer.Slowed) {
			gameplay = true;
		}
		
		CrossBtn.Deselect();
	}
	
	#endregion
	
	#region Pause
	
	/// <summary>
	/// Turns off end-game detection and halves the music. Moving stones to layer 2, Unity's Ignore
	/// Raycast layer, keeps Update's ray from hitting them.
	/// </summary>
	public void PauseGame () {
		
		SetEndGame(false);
		
		if(AM.MusicEnabled == "true") {
			//snizavam za pola volume
			Profile.GetComponent<AudioSource>().volume = Profile.GetComponent<AudioSource>().volume / 2;
		}
		
		//onemogucavam SELECTON stonesova
		stones[] _stones = FindObjectsOfType<stones>();
		
		for(int i = 0; i < _stones.Length; i++) {
			if(_stones[i]) {
				stoneClass = _stones[i];
				stoneClass.Selectable = false;
				stoneClass.gameObject.layer = 2;
			}
		}
	}
	
	#endregion
	
	#region Resume as real game (not real)
	
	/// <summary>
	/// Clearing the flag lets StartSpawn, reached through resume, start a new spawn coroutine.
	/// </summary>
	public void resumeGamePause () {
		
		spawnRunning = false;
		resumeGame();
	}
	
	/// <summary>
	/// fromMenu makes resume skip StartSpawn; StartSpawn clears the flag the next time it runs.
	/// </summary>
	public void resumeGameSlowed () {
		
		fromMenu = true;
		resumeGame();
	}
	
	/// <summary>
	/// Restores music and saves, then makes every stone selectable, raycastable and dynamic again.
	/// The resume coroutine sets timeScale to 1 before its scaled-time wait.
	/// </summary>
	public void resumeGame () {
		
		if(AM.MusicEnabled == "true") {
			//vracam umje na puni volume
			Profile.GetComponent<AudioSource>().volume = 1;
		}
		
		
		
		//sejvujem podatke
		Profile.SaveData();
		
		//ukljucujem SELECTONe
		stones[] _stones = FindObjectsOfType<stones>();
		for(int i = 0; i < _stones.Length; i++) {
			if(_stones[i]) {
				stoneClass = _stones[i];
				stoneClass.Selectable = true;
				stoneClass.gameObject.layer = 0;
				
				if(stoneClass.gameObject.GetComponent<Rigidbody2D>().isKinematic) {
					stoneClass.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
				}
			}
		}
		
		scoreIncrease = SM.GetScore() - tempScore;
		
		
		StartCoroutine("resume");
	}
	
	/// <summary>
	/// bonusesCount counts bonus effects still running. Each call takes one off, never going below
	/// zero, and only the call that reaches zero judges the combo.
	/// </summary>
	public void CheckScoreInCombo () {
		
		if(bonusesCount > 0) {
			bonusesCount --;
		}
		
		
		
		if(bonusesCount == 0) {
			
			if(SM.GetScore() > Profile.BestScore && Profile.BestScore > 0 && !dingUsed) {
				if(!gameover) {
					AM.PlayVoice("highscore");
				}
				dingUsed = true;
			}
			
			// Praise thresholds: 300 points gives Excelent. Exactly 500 still gives Excelent, and
			// exactly 100 gives nothing.
			scoreIncrease = SM.GetScore() - tempScore;
			if(!gameover) {
				if(scoreIncrease > 500) {
					Instantiate(Amazing);
					AM.PlayVoice("amazing");
				}
				else if (scoreIncrease > 250) {
					Instantiate(Excelent);
					AM.PlayVoice("excelent");
				}
				else if (scoreIncrease > 100) {
					Instantiate(Great);
					AM.PlayVoice("great");
				}
				scoreIncrease = 0;
			}
			
		}
	}
	
	#endregion
	
	#region Spawnings
	
	/// <summary>
	/// Called once per spawned stone. It raises all six counters and sets at most one spawn flag,
	/// because _shouldSpawn skips the remaining checks in the fixed order bomb, slow time, low
	/// gravity, chain.
	/// </summary>
	public void GenerateBonusStone() {

		int _bonusSpawnChance;
		int _maxbonusSpawnChance = 25;
		bool _shouldSpawn = false;
		_blockCounter ++;

		_bombCounter ++;
		_slowTimeCounter ++;
		_lowGravityCounter ++;
		_chainCounter ++;
		_crossCounter ++;

		// These checks use ==, so the new values are applied only on spawns made at exactly that
		// level and stay until another listed level matches.
		if(Timer.CurrentLevel == 20) {
			
			BombCooldownMax = 80;
			SlowTimeCooldown = 80;
			ChainCooldown = 80;
			LowGravityCooldown = 80;
			BlockCooldown = 60;
			CrossCooldown = 80;
		}
		if(Timer.CurrentLevel == 40) {
			
			BombCooldownMax = 100;
			SlowTimeCooldown = 100;
			ChainCooldown = 100;
			LowGravityCooldown = 100;
			BlockCooldown = 50;
			CrossCooldown = 100;
		}
		if(Timer.CurrentLevel == 60) {
			
			BombCooldownMax = 150;
			SlowTimeCooldown = 150;
			ChainCooldown = 150;
			LowGravityCooldown = 150;
			BlockCooldown = 40;
			CrossCooldown = 150;
		}
		if(Timer.CurrentLevel == 80) {
			
			BombCooldownMax = 150;
			SlowTimeCooldown = 150;
			ChainCooldown = 150;
			LowGravityCooldown = 150;
			CrossCooldown = 150;
			BlockCooldown = 40;
		}
		if(Timer.CurrentLevel == 90) {
			
			BombCooldownMax = 150;
			SlowTimeCooldown = 150;
			ChainCooldown = 150;
			LowGravityCooldown = 150;
			CrossCooldown = 150;
			BlockCooldown = 40;
		}
		// Past level 100 the values track the level: at level 105 the cooldowns are 115 and
		// BlockCooldown is 30 - 5 = 25.
		if(Timer.CurrentLevel > 100) {
			
			BombCooldownMax = Timer.CurrentLevel + 10;
			SlowTimeCooldown = Timer.CurrentLevel + 10;
			ChainCooldown = Timer.CurrentLevel + 10;
			LowGravityCooldown = Timer.CurrentLevel + 10;
			BlockCooldown = 30 - (Timer.CurrentLevel - 100);
			CrossCooldown = Timer.CurrentLevel + 10;
		}
		
		//checkujem bombice i dropujem ih

		if(_firstBombDropped && _bombCounter > BombCooldown) {
			if(_bombCounter > BombCooldownMax) {
				_bombCounter = 0;
				spawnBomb = true;
				_shouldSpawn = true;
				
			}
			else {
				
				// Random.Range with int arguments excludes the maximum. At level 0 this is
				// Random.Range(1, 25), so a result of 1 is a 1-in-24 chance.
				_bonusSpawnChance = Random.Range((Timer.CurrentLevel + 1), _maxbonusSpawnChance);
				
				if(_bonusSpawnChance == 1) {
					spawnBomb = true;
					_bombCounter = 0;
					_shouldSpawn = true;
				}
			}
		}
		else if(!_firstBombDropped && _bombCounter > 10) {
			spawnBomb 		= true;
			_bombCounter 	= 0;
			_shouldSpawn 	= true;
			_firstBombDropped = true;
		}



		//checkujem slowmoove i dropujem ih
		if(!_shouldSpawn) {

			if(_firstSlowTimeDropped && _slowTimeCounter > SlowTimeCooldown) {
				if(_slowTimeCounter > SlowTimeCooldownMax) {
					_slowTimeCounter = 0;
					_shouldSpawn = true;
					
				}
				else {
					
					_bonusSpawnChance = Random.Range((Timer.CurrentLevel + 1), SlowTimeChance);
					
					if(_bonusSpawnChance == 1) {
						_slowTimeCounter = 0;
						_shouldSpawn = true;
					}
				}
			}
			else if(!_firstSlowTimeDropped && _slowTimeCounter > 20) {
				
				_slowTimeCounter 			= 0;
				_shouldSpawn 				= true;
				_firstSlowTimeDropped 		= true;
			}
		}



		//low gravity i dropujem ih
		if(!_shouldSpawn) {

			if(_firstLowGravityDropped && _lowGravityCounter > LowGravityCooldown) {
				if(_lowGravityCounter > LowGravityCooldownMax) {
					_lowGravityCounter 	= 0;
					spawnGravity 		= true;
					_shouldSpawn 		= true;
					
				}
				else {
					
					_bonusSpawnChance = Random.Range((Timer.CurrentLevel + 1), LowGravityChance);
					
					if(_bonusSpawnChance == 1) {
						spawnGravity 		= true;
						_lowGravityCounter 	= 0;
						_shouldSpawn 		= true;
					}
				}
			}
			else if(!_firstLowGravityDropped && _lowGravityCounter > 30) {
				
				spawnGravity 			= true;
				_lowGravityCounter 		= 0;
				_shouldSpawn 			= true;
				_firstLowGravityDropped 	= true;
			}
		}



		//chain (shock) i dropujem ih
		if(!_shouldSpawn) {

			if(_firstChainDropped && _chainCounter > ChainCooldown) {
				if(_chainCounter > ChainCooldownMax) {
					_chainCounter 	= 0;
					spawnShock 		= true;
					_shouldSpawn 	= true;
				}
				else {
					
					_bonusSpawnChance = Random.Range((Timer.CurrentLevel + 1), ChainChance);
					
					if(_bonusSpawnChance == 1) {
						spawnShock 		= true;
						_chainCounter 	= 0;
						_shouldSpawn 	= true;
					}
				}
			}
			else if(!_firstChainDropped && _chainCounter > 40) {
				
				spawnShock 			= true;
				_chainCounter 		= 0;
				_shouldSpawn 		= true;
				_firstChainDropped 	= true;
			}
		}
	}
	
	/// <summary>
	/// Picks a random x in [-5, 5] at height 13, then asks GenerateBonusStone whether a bonus is
	/// due. A bonus is placed only if its prefab's stones component has BonusEnabled; otherwise its
	/// flag stays set and a plain stone of random color is used.
	/// </summary>
	public void spawnStone() {
		
		stoneSpawnPos = new Vector2 (Random.Range(-5F, 5F), 13.0F);
		
		
		GenerateBonusStone();
		
		//generisem prvo da li je bonus
		if(spawnBomb && Bomb.GetComponent<stones>().BonusEnabled) {
			//spawnam i premestam prav
			spawnedStone = objectpoolmanager.CreatePowerup(objectpoolmanager.PowerupType.BOMB);
			spawnedStone.transform.position = stoneSpawnPos;
			spawnBomb = false;
		}
		else if(spawnGravity && Gravity.GetComponent<stones>().BonusEnabled) {
			spawnedStone = objectpoolmanager.CreatePowerup(objectpoolmanager.PowerupType.GRAVITY);
			spawnedStone.transform.position = stoneSpawnPos;
			spawnGravity = false;
		}
		
		
		else if(spawnShock && Shock.GetComponent<stones>().BonusEnabled) {
			spawnedStone = objectpoolmanager.CreatePowerup(objectpoolmanager.PowerupType.SHOCK);
			spawnedStone.transform.position = stoneSpawnPos;
			spawnShock = false;
		}

		//ako nije niti jedan bonus onda spawnam stone jednostavno
		else {
			
			//dobijam rundom fantazina koja stone da spawnam
			stoneColor = (byte)rand.Next(0, Stones.Length);

			//spawnem object
			spawnedStone = objectpoolmanager.CreateStone(stoneColor, stoneColor);
			spawnedStone.transform.position = stoneSpawnPos;
		}
		
		//dodajem stone u ingameStones listu
		stonesInGame.Add(spawnedStone);
		
		
		// End-game detection is armed 2.1 s later, but only in normal play: not while it is
		// already armed, not during a shock and not in slow time.
		if(!endGameDetect && gameplay && !shockUsed && !Timer.Slowed) {
			//da pocne detection stonesova
			StartCoroutine("startEndGameDetection", 2.1F);
		}
	}
	
	#endregion Spawnings
	
	#region stone deselect
	
	//deselectujem stone-kove
	public 	void DeselectStones() {
		
		for(byte i = 0; i < stonesSelected.Count; i++) {
			GameObject _stone = stonesSelected[i];
			
			if(_stone) {
				stoneClass = _stone.GetComponent<stones>();
				if(stoneClass.Selected) {
					stoneClass.Deselect();
				}
			}
		}
		
		for(byte i = 0; i < indicators.Count; i++) {
			Destroy(indicators[i]);
		}
		
		CrossBtn.Deselect();
		
		stonesSelected = new List<GameObject>();
		indicators = new List<GameObject>();
		
		selectedColor = 0;
		selectedStones = 0;
		colorLocked = false;
	}
	
	#endregion stone deselect
	
	#region Music
	
	/// <summary>
	/// Only clears scoreIncrease; tempScore is kept.
	/// </summary>
	public void ClearTempScore () {
		scoreIncrease = 0;
	}
	
	public void SlowMusic () {
		StartCoroutine("slowMusic");
	}
	
	public void SpeedupMusic () {
		StartCoroutine("speedupMusic");
	}
	#endregion
	
	#region Fail
	
	/// <summary>
	/// StopAllCoroutines runs first, so the spawn loop and any running fades end. The fade-out and
	/// board clear started afterwards are the only coroutines left running.
	/// </summary>
	public void Fail () {
		
		gameplay = false;
		gameover = true;
		
		SetEndGame(false);
		
		//zaustavljam sve korutine
		StopAllCoroutines();
		
		//deletujem indikatore
		for (byte i=0; i < indicators.Count; i++) {	
			Destroy(indicators[i]);
		}
		
		//popravljam pitch masicu
		Profile.GetComponent<AudioSource>().pitch = 1f;
		
		//utisavam mujic
		StartCoroutine ("volumeMusicDown");
		
		//play gajbo
		AM.PlaySound("gameover");
		AM.PlaySound("endgame");
		
		//saljem podatke
		AH.SendLevel(Timer.CurrentLevel);
		AH.SendScore(SM.GetScore());
		
		//spawnam burazz text
		Instantiate(GameOver);
		
		//uklanjam stoneove
		StartCoroutine("stonesOut");
		
		//ono tamo analitikice
		if(Profile.FirstGame != "false") {
			Profile.FirstGame = "false";
		}
		
		//ubacujem score pa sortiram
		bestScores.Add(SM.GetScore());
		// Sorting the four scores ascending puts the highest at index 3. For example, 900, 500,
		// 200 plus 600 sort to 200, 500, 600, 900, so the new best three are 900, 600, 500 and
		// index 0 is dropped.
		bestScores.Sort();
		
		//provjeravam da li je samo new 
		if(bestScores[3] > Profile.BestScore) {
			GC.UpdateScore(bestScores[3]);
			Profile.NewHighScore = "true";
			Profile.FB_share = "true";
			Profile.TW_share = "true";
		}
		
		//SENDDD
		Profile.BestScore = bestScores[3];
		Profile.SecondBest = bestScores[2];
		Profile.ThirdBest = bestScores[1];
		Profile.GamePlayed = true;
		Profile.LastScore = SM.GetScore();
		
		
		//SAVING
		Profile.SaveData();
		
	}
	
	/// <summary>
	/// Moves pitch from its current value toward 0.75. t rises by deltaTime/0.5, so the change
	/// takes about half a second.
	/// </summary>
	IEnumerator slowMusic () {
		
		AudioSource source = Profile.GetComponent<AudioSource>();
		
		float pitch = source.pitch;
		float t = 0;
		while(t < 1) {
			source.pitch = Mathf.Lerp(pitch, .75f, t);
			yield return null;
			t += Time.deltaTime / .5f;
		}
	}
	
	IEnumerator speedupMusic () {
		
		AudioSource source = Profile.GetComponent<AudioSource>();
		
		float pitch = source.pitch;
		float t = 0;
		while(t < 1) {
			source.pitch = Mathf.Lerp(pitch, 1, t);
			yield return null;
			t += Time.deltaTime / .5f;
		}
	}
	
	/// <summary>
	/// Fades volume from its current value toward zero over about one second.
	/// </summary>
	IEnumerator volumeMusicDown () {
		
		AudioSource source = Profile.GetComponent<AudioSource>();
		
		float volume = source.volume;
		float t = 0;
		while(t < 1) {
			source.volume = Mathf.Lerp(volume, 0, t);
			yield return null;
			t += Time.deltaTime / 1f;
		}
	}
	
	/// <summary>
	/// Started by stonesOut after the board is cleared. It waits 1.5 s, fades every GUI item, stops
	/// the music, then shows the interstitial 1.1 s later.
	/// </summary>
	IEnumerator LoadResults () {
		
		yield return new WaitForSeconds(1.5F);
		
		for(int i = 0; i < GUIItems.Length; i++) {
			
			GameObject obj = GUIItems[i];
			
			if(obj) {
				obj.GetComponent<menuitem>().FadeOut(1);
			}
		}
		
		Profile.GetComponent<AudioSource>().Stop();
		
		yield return new WaitForSeconds(1.1f);
		IsGameOver = false;
		ADM.ShowInterstitial();
	}
	
	#endregion
	
	#region Spawn
	
	/// <summary>
	/// Fills 3 rows of 8 stones. x = -4.8 + 1.36j runs to 4.72 at j = 7, and y = -5.7 - 1.36i
	/// reaches -8.42 at i = 2.
	/// </summary>
	IEnumerator firstSpawn () {
		
		for(int i = 0; i < 3; i++) {
			for (int j = 0; j < 8; j++) {
				
				stoneSpawnPos = new Vector2 (-4.8F + (1.36F * j), -5.7F - (1.36F * i));
				
				if(Profile.FirstGame == "true") {
					//u slucaju da je prvi put igrac
					if((i == 0 && j == 3) || (i == 0 && j == 4) || (i == 1 && j == 4) || (i == 2 && j == 6)) {
						stoneColor = 6;
						spawnedStone = objectpoolmanager.CreateStone(stoneColor, stoneColor);
						spawnedStone.transform.position = stoneSpawnPos;
						
						stonesTutorial.Add(spawnedStone);
					}
					else {
						
						stoneColor = (byte)rand.Next(0, Stones.Length);
						spawnedStone = objectpoolmanager.CreateStone(stoneColor, stoneColor);
						spawnedStone.transform.position = stoneSpawnPos;
						
					}
				}
				else {
					
					stoneColor = (byte)rand.Next(0, Stones.Length);
					spawnedStone = objectpoolmanager.CreateStone(stoneColor, stoneColor);
					spawnedStone.transform.position = stoneSpawnPos;
				}
				
				stonesInGame.Add(spawnedStone);
			}
		}
		
		if(Profile.FirstGame == "true") {
			StartCoroutine("ShowTutorial");
		}
		else {
			StartSpawn();
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Waits delay if set and ends the tutorial if one is running. The first run only plays the
	/// "go" intro and starts the music. It then drops one stone per Timer.SpawnRate; the rate is
	/// re-read every loop, so timer changes apply from the next drop.
	/// </summary>
	IEnumerator spawn () {
		
		spawnRunning = true;
		
		if(delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		if(Tutorial) {
			tutorial = false;
			Destroy(TutorialTextSpawn);
			Pause.ActivatePause();	
		}
		
		if(!gameplay) {
			yield return new WaitForSeconds(1.5F);
			Profile.GetComponent<AudioSource>().volume = 1;
		}
		
		if(build) {
			
			Instantiate(goText);
			AM.PlaySound("go");
			
			if(!Profile.GetComponent<AudioSource>().isPlaying) {
				Profile.GetComponent<AudioSource>().Play();
			}
			build = false;	

		}
		
		gameplay = true;
		selectable = true;
		
		//pocinjem timer
		Timer.StartTimer();
		
		// The loop ends once gameplay is cleared or the game is over.
		while(gameplay && !gameover) {
			spawnStone();
			yield return new WaitForSeconds(Timer.SpawnRate);
		}
	}
	
	IEnumerator UpdateAudio () {
		yield return new WaitForSeconds(1f);
		Profile.MusicIn();
	}
	
	/// <summary>
	/// Waits 0.1 s so the last pick is shown, then clears the combo. The combo sound plays only
	/// when no bomb, gravity or shock was in it.
	/// </summary>
	IEnumerator destroy () {
		
		yield return new WaitForSeconds(.1F);
		
		CheckBonuses();
		
		if(bombUsed) {
			
			if(!gameover) {
				
			}
			bombUsed = false;
			gravityUsed = false;
		}
		else if(gravityUsed) {
			
			gravityUsed = false;
		}
		else if(shockUsed) {
			yield break;
		}
		else {
			AM.PlaySound("combo");
		}
		
	}
	
	/// <summary>
	/// Returns control after 0.6 s of scaled time. Spawning is restarted only if the resume did not
	/// come through resumeGameSlowed.
	/// </summary>
	IEnumerator resume () {
		
		Time.timeScale = 1;
		
		//deley od .6 sekundi
		yield return new WaitForSeconds(.6F);
		
		gameplay = true;
		
		if(!fromMenu) {
			StartSpawn();
		}
	}
	
	/// <summary>
	/// Freezes play for a shock. The spawn loop stops unless slow time is active, in which case
	/// only detection is turned off. It then clears the selection, empties destroyedStones and sets
	/// SM.ActualScore to 1.
	/// </summary>
	public void PrepareForShock () {
		
		if(!shockWithBomb) {
			tempScore = SM.GetScore();
		}
		
		if(!Timer.Slowed) {
			StopSpawn();
		}
		else {
			SetEndGame(false);
		}
		
		AM.PlayVoice("storm");
		ShockUsed = true;
		selectable = false;
		DeselectStones();
		
		destroyedStones.Clear();
		SM.ActualScore = 1;
	}
	
	/// <summary>
	/// Polls every 0.2 s until slow time ends, then turns on end-game detection 2 s later if it is
	/// still off.
	/// </summary>
	IEnumerator StartSpawnDelay () {
		
		while(Timer.Slowed) {
			yield return new WaitForSeconds(.2f);
		}
		
		yield return new WaitForSeconds(2);
		
		if(!endGameDetect) {
			SetEndGame(true);
		}
	}
	
	/// <summary>
	/// Works on an array copy of stonesInGame and destroys stones in reverse spawn order, 0.013 s
	/// apart; 24 stones take about 0.31 s. It then starts LoadResults.
	/// </summary>
	IEnumerator stonesOut () {

		GameObject[] _stones = stonesInGame.ToArray();

		for(int i =_stones.Length-1; i >= 0; i--) {

			_stones[i].GetComponent<stones>().DestroySelf();

			yield return new WaitForSeconds(.013F);
		}
		StartCoroutine("LoadResults");
		yield return null;
	}
	
	#endregion
	#region EndGame
	
	public void SetEndGame (bool check) {
		endGameDetect = check;
	}
	
	/// <summary>
	/// Started by name with its delay, so StopSpawn can cancel a pending run with StopCoroutine.
	/// </summary>
	IEnumerator startEndGameDetection (float delay = 2) {
		
		yield return new WaitForSeconds(delay);
		
		SetEndGame(true);
	}
	
	
	
	public void StopSpawn () {
		StopCoroutine("spawn");
		StopCoroutine("startEndGameDetection");
		spawnRunning = false;
		
		SetEndGame(false);
	}
	
	/// <summary>
	/// Does nothing after game over. It fades whichever dim panel is shown, turns detection off and
	/// schedules it again in 2 s.
	/// </summary>
	public void StartSpawn () {
		
		if(!gameover) {
			
			if(!spawnRunning) {
				StartCoroutine("spawn");
			}
			
			if(fromMenu) {
				fromMenu = false;
			}
			
			if(Dim.transform.position.x == 0) {
				Dim.GetComponent<dim>().FadeOut(.5f);
			}
			if(FlashDim.transform.position.x < 0) {
				FlashDim.GetComponent<dim>().FadeOut(.5f);
			}
			
			if(endGameDetect) {
				endGameDetect = false;
			}
			
			StartCoroutine("startEndGameDetection", 2f);
		}
	}
	
	/// <summary>
	/// Ends a shock. Kinematic stones get a small downward velocity and become dynamic again, and
	/// the shock flags are cleared. Spawning restarts at once, or in slow time StartSpawnDelay only
	/// re-arms detection.
	/// </summary>
	public void ContinueFromFlash () {
		
		gameplay = true;
			
		CheckScoreInCombo();
		if(SM.GetScore() > Profile.BestScore && Profile.BestScore > 0 && !dingUsed) {
			
			if(!gameover) {
				AM.PlayVoice("highscore");
			}
			
			dingUsed = true;
		}

		SM.ActualScore = 1;
		delay = .5F;

		for(int i = 0; i < stonesInGame.Count; i++) {

			if(stonesInGame[i]) {
				stoneClass = stonesInGame[i].GetComponent<stones>();
				
				if(stoneClass.gameObject.GetComponent<Rigidbody2D>().isKinematic) {
					stoneClass.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -0.061F);
					stoneClass.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
				}
			}
		}

		shockUsed = false;
		stormActive = false;
		selectable = true;
		
		Pause.activated = true;

		if(!Timer.Slowed) {
			StartSpawn (); 
		}
		else {
			StartCoroutine("StartSpawnDelay");
		}
		
		delay = 0F;
	}
	
	/// <summary>
	/// Destroys every active GameObject that FindObjectsOfType returns.
	/// </summary>
	void OnApplicationExit () {
		
		GameObject[] _objects = FindObjectsOfType<GameObject>();
		
		for(int i = 0; i < _objects.Length; i++) {
			Destroy(_objects[i]);
		}
	}
	#endregion
}
