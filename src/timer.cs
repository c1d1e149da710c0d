using UnityEngine;
using System.Collections;

/// <summary>
/// The round's level, one more each second of play, and the time between spawns it gives.
/// </summary>
public class timer : MonoBehaviour {

	private gamemanager GM;
	private int currentLevel;
	private float spawnRate = 1;
	private float tempRate = 1;
	private bool running;

	public int CurrentLevel {
		get { return currentLevel; }
	}

	public float SpawnRate {
		get { return spawnRate; }
	}

	public float TempRate {
		get { return tempRate; }
		set { tempRate = value; }
	}

	// Nothing in the game slows time, so this stays false.
	public bool Slowed { get; }

	void Awake () {
		GM = FindObjectOfType<gamemanager>();
	}

	public void StartTimer () {
		if(!running) {
			running = true;
			StartCoroutine("count");
		}
	}

	/// <summary>
	/// One second at level 0, 0.01 s less a level, never under 0.35 s, stretched while TempRate is below 1.
	/// </summary>
	public void UpdateSpeed () {
		spawnRate = Mathf.Max(1f - currentLevel * 0.01f, 0.35f) / tempRate;
	}

	IEnumerator count () {
		while(true) {
			yield return new WaitForSeconds(1);
			if(GM.IsGameOver) {
				break;
			}
			currentLevel++;
			UpdateSpeed();
		}
		running = false;
	}
}
