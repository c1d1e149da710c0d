using UnityEngine;
using System.Collections;

/// <summary>
/// The bonus of a bomb, gravity or shock stone, fired when the stone is cleared.
/// </summary>
public class bonus : MonoBehaviour {

	public GameObject StormEffect;

	private static readonly Vector2 normalGravity = new Vector2(0, -9.81f);
	private bool inCombo;
	private bool active;

	public bool InCombo {
		get { return inCombo; }
		set { inCombo = value; }
	}

	public bool Active {
		get { return active; }
		set { active = value; }
	}

	/// <summary>
	/// stones.DestroySelf calls this after deactivating the stone, so the coroutines run on the
	/// gamemanager. A bonus fires once, and not once the round is over.
	/// </summary>
	public void ActivateBonus () {
		gamemanager GM = GetComponent<stones>().GM;
		if(!active || GM.IsGameOver) {
			return;
		}
		active = false;
		GM.BonusesCount++;

		if(name.StartsWith("bomb")) {
			GM.AM.PlaySound("explosion");
			GM.AM.PlayVoice("nuke");
			float radius = GetComponent<stones>().bombRadius;
			foreach(GameObject stone in GM.stonesInGame.ToArray()) {
				if(stone && stone.activeSelf && !stone.GetComponent<stones>().Selected
				   && Vector2.Distance(stone.transform.position, transform.position) <= radius) {
					stone.GetComponent<stones>().DestroySelfBomb();
				}
			}
			GM.CheckScoreInCombo();
		}
		else if(name.StartsWith("gravity")) {
			GM.AM.PlayVoice("gravity");
			GM.StartCoroutine(LowGravity());
			GM.CheckScoreInCombo();
		}
		else if(name.StartsWith("shock")) {
			// Queues the colour; a storm effect already in the scene serves it with its loop.
			new shockEffect(GM.DestroyedColor);
			if(!FindObjectOfType<shockEffect>()) {
				Instantiate(StormEffect);
			}
		}
	}

	IEnumerator LowGravity () {
		Physics2D.gravity = normalGravity / 4;
		yield return new WaitForSeconds(5);
		Physics2D.gravity = normalGravity;
	}

	void OnDestroy () {
		// Leaving the scene ends a low gravity that the end of the round cut short.
		Physics2D.gravity = normalGravity;
	}
}
