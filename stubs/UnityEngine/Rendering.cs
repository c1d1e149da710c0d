// Stand-in for the Unity engine: rendering state only, nothing is drawn (renderers, materials, sprites,
// text meshes, particle systems, animations and the camera).
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
		internal override void AfterClone() { if (own != null) own = new Material(own); }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		// The sprite's colour and its material's colour are one value here.
		public Color color { get { return material.color; } set { material.color = value; } }
	}

	public class ParticleSystemRenderer : Renderer
	{
		public float lengthScale { get; set; } = 2f;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }
		public bool playOnAwake { get; set; } = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		internal override void AfterClone() { isPlaying = playOnAwake; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation) { return Play(); }
		public void Stop() { isPlaying = false; }
	}

	// Screen coordinates are world coordinates here: an orthographic camera at the origin, one unit a pixel.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.objects)
					if (!g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
					{
						Camera c = g.GetComponent<Camera>();
						if ((object)c != null && !c.disabled) return c;
					}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -10), Vector3.forward); }
	}
}
