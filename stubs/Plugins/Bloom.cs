// Stand-in for the bloom image effect on the camera: nothing is drawn, its enabled state is the bloom.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
	}
}
