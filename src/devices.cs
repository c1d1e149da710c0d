using UnityEngine;

/// <summary>
/// Tells the device from the shape of the screen.
/// </summary>
public class devices : MonoBehaviour {

	public enum Device { IP4, IP5, IPAD, OTHER }

	/// <summary>
	/// 2:3 (640x960) is IP4, about 9:16 (640x1136) IP5, 3:4 (768x1024) IPAD; any other shape OTHER.
	/// </summary>
	public Device GetDevice () {
		float width = Screen.width;
		float height = Screen.height;
		float ratio = Mathf.Min(width, height) / Mathf.Max(width, height);
		if(Mathf.Abs(ratio - 2f / 3f) < 0.01f) {
			return Device.IP4;
		}
		if(Mathf.Abs(ratio - 9f / 16f) < 0.01f) {
			return Device.IP5;
		}
		if(Mathf.Abs(ratio - 3f / 4f) < 0.01f) {
			return Device.IPAD;
		}
		return Device.OTHER;
	}
}
