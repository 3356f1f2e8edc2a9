// Plain stand-in for the Unity engine: renderers, sprites, materials, the camera, the animator and particle
// systems. Nothing is drawn: each holds the values the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A picture: a blank placeholder of a size in world units.</summary>
	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; } = 16;
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

		/// <summary>Host: a blank sprite of that many pixels at 16 pixels a unit.</summary>
		public static Sprite Blank(string name, float widthPixels = 16, float heightPixels = 16)
		{
			return new Sprite { name = name, rect = new Rect(0, 0, widthPixels, heightPixels) };
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader of that name; Unity gives null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; }
	}

	/// <summary>Draws nothing; visible while its bounds meet the main camera's view.</summary>
	public class Renderer : Component
	{
		[SerializeField] bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		static readonly Material defaultMaterial = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
		public Material sharedMaterial = defaultMaterial;
		/// <summary>
		/// Reading material gives the shared material here, so a change shows on every renderer
		/// sharing it; Unity gives this renderer its own copy.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Only the main camera's view counts here; in Unity, any camera that sees the renderer,
		/// the scene view included, makes it visible.
		/// </summary>
		public bool isVisible
		{
			get {
				Camera cam = Camera.main;
				if (cam == null || !on || !gameObject.activeInHierarchy)
					return false;
				Bounds view = cam.ViewBounds();
				Bounds b = bounds;
				return b.max.x >= view.min.x && b.min.x <= view.max.x && b.max.y >= view.min.y && b.min.y <= view.max.y;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public override Bounds bounds
		{
			get {
				Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0));
			}
		}
	}

	/// <summary>An orthographic camera; the main one is the first enabled camera tagged MainCamera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }
		static List<Camera> all = new List<Camera>();
		public Camera() { all.Add(this); }

		public static Camera main
		{
			get {
				all.RemoveAll(c => c.destroyed);
				return all.FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy && !c.gameObject.IsAsset);
			}
		}

		internal Bounds ViewBounds()
		{
			return new Bounds(transform.position, new Vector3(orthographicSize * 2 * aspect, orthographicSize * 2, float.MaxValue));
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - 0.5f) * orthographicSize * 2 * aspect, c.y + (p.y - 0.5f) * orthographicSize * 2, c.z + p.z);
		}
	}

	/// <summary>Keeps the parameters the scripts set; no animation runs.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;
		T Get<T>(string name) { return parameters.TryGetValue(name, out object v) && v is T t ? t : default(T); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	/// <summary>Emits nothing; keeps whether it plays and emits.</summary>
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; } = true;
		[SerializeField] bool emissionEnabled = true;
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
		}
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}
}
