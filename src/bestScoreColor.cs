using UnityEngine;

/// <summary>
/// Held by gamemanager for the best-score label; it has no behaviour of its own.
/// </summary>
public class bestScoreColor : MonoBehaviour {
}
