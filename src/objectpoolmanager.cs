using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out stones: a cleared one of the same prefab when there is one, else a new copy of
/// gamemanager's prefab.
/// </summary>
public class objectpoolmanager : MonoBehaviour {

	public enum PowerupType { BOMB, GRAVITY, SHOCK }

	private static objectpoolmanager instance;
	private gamemanager GM;
	private Dictionary<GameObject, List<GameObject>> pools;

	void Awake () {
		instance = this;
		GM = FindObjectOfType<gamemanager>();
		pools = new Dictionary<GameObject, List<GameObject>>();
	}

	public static GameObject CreateStone (int type, byte color) {
		return instance.Take(instance.GM.Stones[type], color);
	}

	public static GameObject CreatePowerup (PowerupType type) {
		switch(type) {
		case PowerupType.BOMB: return instance.Take(instance.GM.Bomb, 0);
		case PowerupType.GRAVITY: return instance.Take(instance.GM.Gravity, 0);
		default: return instance.Take(instance.GM.Shock, 0);
		}
	}

	GameObject Take (GameObject prefab, byte color) {
		List<GameObject> pool;
		if(!pools.TryGetValue(prefab, out pool)) {
			pool = new List<GameObject>();
			pools[prefab] = pool;
		}
		GameObject stone = pool.Find(s => s && !s.activeSelf);
		if(!stone) {
			// A copy of an inactive prefab stays inactive, so its colour is set before Awake and OnEnable.
			prefab.SetActive(false);
			stone = Instantiate(prefab);
			prefab.SetActive(true);
			pool.Add(stone);
		}
		stone.GetComponent<stones>().StoneColor = color;
		stone.SetActive(true);
		return stone;
	}
}
