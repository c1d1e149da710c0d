using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Switches the camera's bloom effect; it starts with the saved setting.
/// </summary>
public class CameraHandler : MonoBehaviour {

	private Bloom bloom;

	void Awake () {
		bloom = GetComponent<Bloom>();
	}

	void Start () {
		SetBloom(FindObjectOfType<profiler>().Bloom == "true");
	}

	public void SetBloom (bool on) {
		bloom.enabled = on;
	}
}
