/*
 * Spawn tracks every copy, so DestroyParticles can remove any still alive before its one-second
 * timer. spawnPoints asks scoremanager for the stone's points first and shows a label only when
 * they exceed zero, so none appears once the round is over.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the explosions and points texts of cleared stones; each goes by itself after a second.
/// </summary>
public class particlemanager : MonoBehaviour {

	public GameObject[] Explosions;
	public GameObject Points;
	public scoremanager SM;

	private List<GameObject> effects = new List<GameObject>();

	public void spawnExplosion (int color, GameObject stone) {
		Spawn(Explosions[color], stone.transform.position);
	}

	public void spawnPoints (GameObject stone) {
		int points = SM.AddPoints();
		if(points > 0) {
			Spawn(Points, stone.transform.position).GetComponent<TextMesh>().text = points.ToString();
		}
	}

	public void DestroyParticles () {
		foreach(GameObject effect in effects) {
			if(effect) {
				Destroy(effect);
			}
		}
		effects.Clear();
	}

	GameObject Spawn (GameObject prefab, Vector3 position) {
		// Drops copies already destroyed by their timers so the list stays short.
		effects.RemoveAll(effect => !effect);
		GameObject spawned = Instantiate(prefab, position, Quaternion.identity);
		effects.Add(spawned);
		Destroy(spawned, 1f);
		return spawned;
	}
}
