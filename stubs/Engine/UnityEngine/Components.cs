// Stand-in for Unity's built-in components and assets. Cameras map screen pixels to world units
// linearly; Physics.Raycast tests box colliders along the ray; Input is fed by the console device.
// Audio, particles, animation, materials and rendering keep what is set and do nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 1f, fieldOfView = 60f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		/// <summary>
		/// Both sizes are the whole screen whatever rect holds, unlike Unity, where they count only
		/// the camera's viewport.
		/// </summary>
		public int pixelHeight { get { return Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }

		/// <summary>The camera tagged MainCamera, else any camera in the scene; one is made when there is none.</summary>
		public static Camera main
		{
			// Unlike Unity, which gives null when no active camera is tagged MainCamera, this
			// falls back to any active camera and, failing that, makes a tagged one.
			get
			{
				Camera[] all = Engine.All().Where(g => g.activeInHierarchy).Select(g => g.Peek(typeof(Camera)) as Camera).Where(c => c != null).ToArray();
				Camera c = all.FirstOrDefault(x => x.CompareTag("MainCamera")) ?? all.FirstOrDefault();
				if (c != null) return c;
				GameObject go = new GameObject("Main Camera") { tag = "MainCamera" };
				return go.AddComponent<Camera>();
			}
		}
		float HalfW { get { return orthographicSize * Screen.width / (float)Screen.height; } }
		/// <summary>
		/// Always the orthographic mapping of a camera looking along +z: the camera's rotation,
		/// rect and orthographic flag are not used, unlike Unity.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / HalfW * Screen.width / 2f + Screen.width / 2f, (p.y - c.y) / orthographicSize * Screen.height / 2f + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfW, c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + s.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			// From the near plane, as an orthographic camera's rays start.
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0.3f)), Vector3.forward);
		}
		public void Render() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// The box follows position and scale but not rotation, unlike Unity's world bounds of a
		/// rotated box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
	}
	public class Rigidbody2D : Component { }

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
		/// <summary>Tests the enabled colliders' bounds along the ray; the nearest hit wins.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			// layerMask is not used, unlike Unity: every enabled collider on an active object can
			// be hit, whatever its layer.
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject g in Engine.All().Where(g => g.activeInHierarchy))
				foreach (Collider c in g.components.OfType<Collider>())
				{
					float d;
					if (c.enabled && Hits(ray, c.bounds, out d) && d <= maxDistance && d < best)
					{
						best = d;
						hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
					}
				}
			return hit.collider != null;
		}
		static bool Hits(Ray r, Bounds b, out float dist)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < Math.Max(tmin, 0)) return false;
			dist = Math.Max(tmin, 0);
			return true;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public int fingerId; public Vector2 position; public TouchPhase phase; }

	/// <summary>Input as the console device gives it: a tap lasts two frames (Began, then Ended); a key is down for one frame.</summary>
	public static class Input
	{
		static Vector2? tap;
		static int tapFrames;
		static readonly HashSet<string> keys = new HashSet<string>();
		static int keyFrames;
		public static Vector3 mousePosition;

		public static void Tap(float x, float y) { tap = new Vector2(x, y); mousePosition = new Vector3(x, y, 0); tapFrames = 0; }
		public static void PressKey(string key) { keys.Add(key.ToLowerInvariant()); keyFrames = 0; }
		internal static void EndFrame()
		{
			if (tap != null && ++tapFrames > 1) tap = null;
			if (keys.Count > 0 && ++keyFrames > 0) keys.Clear();
		}

		public static int touchCount { get { return tap == null ? 0 : 1; } }
		public static Touch GetTouch(int i) { return new Touch { position = tap ?? Vector2.zero, phase = tapFrames == 0 ? TouchPhase.Began : TouchPhase.Ended }; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && tap != null && tapFrames == 0; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && tap != null && tapFrames == 1; }
		/// <summary>
		/// True only in the tap's first frame, whereas Unity keeps it true for every frame the
		/// button is held.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && tap != null && tapFrames == 0; }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k.ToString().ToLowerInvariant()); }
		public static bool GetKeyDown(string k) { return keys.Contains(k.ToLowerInvariant()); }
		public static bool GetButtonDown(string b) { return keys.Contains(b.ToLowerInvariant()); }
		public static float GetAxis(string axis) { return 0f; }
	}

	// ---- assets ----
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; height = h; }
		public void ReadPixels(Rect r, int x, int y) { }
		public void Apply() { }
		public byte[] EncodeToJPG() { return new byte[0]; }
		public byte[] EncodeToPNG() { return new byte[0]; }
		/// <summary>
		/// Accepts any non-empty bytes and leaves width and height unchanged, unlike Unity, which
		/// decodes the image and fails on data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		RenderTexture() { }
		public RenderTexture(int w, int h, int depth) { width = w; height = h; }
	}
	public class Sprite : Object { }
	public class Shader : Object
	{
		public bool isSupported;
		/// <summary>
		/// Any name gives a new shader, whereas Unity gives null for a shader it cannot find;
		/// isSupported stays false unless set.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Vector2 mainTextureScale = Vector2.one, mainTextureOffset;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		Material() { }
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; color = m.color; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { object v; return props.TryGetValue(n, out v) ? v as Texture : null; }
		public void SetColor(string n, Color c) { props[n] = c; }
		public void SetFloat(string n, float f) { props[n] = f; }
		/// <summary>
		/// True only for a name set through this material, whereas Unity asks the shader, so a
		/// property the shader declares counts even when unset.
		/// </summary>
		public bool HasProperty(string n) { return props.ContainsKey(n); }
	}
	public class Renderer : Component
	{
		Material _material;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material { get { return _material ?? (_material = new Material((Shader)null)); } set { _material = value; } }
		/// <summary>
		/// material and sharedMaterial are the same object here, whereas Unity's material getter
		/// makes a copy of the shared material for this renderer.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

	public static class Graphics { public static void Blit(Texture src, RenderTexture dst, Material m) { } }
	public static class GUI
	{
		public static void Label(Rect r, string text) { }
		public static bool Button(Rect r, string text) { return false; }
	}

	public class AudioClip : Object { public float length; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute, playOnAwake;
		bool _playing;
		public bool isPlaying { get { return _playing; } }
		/// <summary>
		/// Stays playing until Stop or Pause; unlike Unity, it never ends when the clip would.
		/// </summary>
		public void Play() { _playing = clip != null; }
		public void Stop() { _playing = false; }
		public void Pause() { _playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float volume) { }
	}

	public class RuntimeAnimatorController : Object { }
	public struct AnimatorStateInfo { public float normalizedTime; }
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetBool(string n, bool v) { values[n] = v; }
		public bool GetBool(string n) { object v; return values.TryGetValue(n, out v) && (bool)v; }
		public void SetFloat(string n, float v) { values[n] = v; }
		public void SetTrigger(string n) { values[n] = true; }
		public void Play(string state) { }
		public void Play(int stateHash) { }
		public void Play(string state, int layer) { }
		public void Play(string state, int layer, float t) { }
		/// <summary>
		/// Every state reads as finished (normalizedTime 1), whatever was played.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = 1f }; }
	}
	public class AnimationClip : Object { public float length; }
	public class AnimationState { public float speed = 1f, time; public string name; }
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip = new AnimationClip { name = "clip" };
		public AnimationState this[string n] { get { AnimationState s; if (!states.TryGetValue(n, out s)) states[n] = s = new AnimationState { name = n }; return s; } }
		public bool isPlaying;
		public bool Play() { return true; }
		public bool Play(string n) { return true; }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		public struct ShapeModule { public Vector3 box; }
		public float emissionRate;
		public ShapeModule shape;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
