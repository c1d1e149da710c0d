using UnityEngine;

/// <summary>
/// The round's score. Each cleared stone is worth 10 times ActualScore; the label shows six digits.
/// </summary>
public class scoremanager : MonoBehaviour {

	public TextMesh ScoreText;

	private gamemanager GM;
	private int score;
	private int actualScore = 1;

	public int ActualScore {
		get { return actualScore; }
		set { actualScore = value; }
	}

	void Awake () {
		GM = FindObjectOfType<gamemanager>();
		ScoreText.text = score.ToString("000000");
	}

	public int GetScore () {
		return score;
	}

	/// <summary>
	/// Adds one cleared stone's points and returns them; once the round is over nothing is added.
	/// </summary>
	public int AddPoints () {
		if(GM.IsGameOver) {
			return 0;
		}
		int points = 10 * actualScore;
		score += points;
		ScoreText.text = score.ToString("000000");
		return points;
	}
}
