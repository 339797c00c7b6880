// Stand-in for the Unity engine: renderer, camera, audio, particles, physics, input and the
// immediate-mode GUI. They keep their state (colour, clip, play flag, position) and draw or
// sound nothing; Input is fed by the Player's commands.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader in this stub; Unity's Shader.Find gives null when no
		/// shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public int anisoLevel { get; set; } = 1;
		public Vector2 texelSize { get { return new Vector2(1f / width, 1f / height); } }
	}
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
		/// <summary>
		/// True for any non-null bytes, and the size is kept; Unity answers false for data that is
		/// not PNG or JPG and resizes the texture to the loaded image.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null; }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
		public static RenderTexture active { get; set; }
		public bool enableRandomWrite { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}
	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 3000;
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}
	public class Font : Object { }
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateNormals() { }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled { get; set; } = true;
		public Material material { get { return mat ?? (mat = new Material((Shader)null)); } set { mat = value; } }
		/// <summary>
		/// material and sharedMaterial are one object here, so a change through either shows in
		/// both; in Unity, reading material gives the renderer its own copy.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public class LineRenderer : Renderer { }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unity gives null when no enabled camera is tagged MainCamera; this stub falls back to
		/// the first enabled camera.
		/// </summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.CompareTag("MainCamera")) ?? allCameras.FirstOrDefault(); } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; } = true;
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public void Render() { }
		/// <summary>Screen pixels to world, for an orthographic camera centred on its object.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Rotation and the viewport rect are ignored. With an 800x600 screen, size 3 and the
			// camera at (0,0,-10), s is 0.01 and (500,400,10) maps to (1,1,0).
			float s = orthographicSize * 2f / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * s, (p.y - Screen.height / 2f) * s, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float s = Screen.height / (orthographicSize * 2f);
			Vector3 d = w - transform.position;
			return new Vector3(d.x * s + Screen.width / 2f, d.y * s + Screen.height / 2f, d.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
	}
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
	}
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}
	public struct Plane
	{
		public Vector3 normal; public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public bool Raycast(Ray ray, out float enter)
		{
			float a = Vector3.Dot(ray.direction, normal), b = -Vector3.Dot(ray.origin, normal) - distance;
			enter = a == 0f ? 0f : b / a;
			return a != 0f && enter > 0f;
		}
	}
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public static class Physics
	{
		/// <summary>Hits the enabled box colliders of active objects along the ray, nearest first.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = -1)
		{
			hit = default(RaycastHit);
			float best = distance;
			// Only box colliders are tested, and only in x and y at their centre's z, unlike
			// Unity, which hits colliders of every shape in full 3D.
			foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				// The UI is flat: test where the ray crosses the collider's z plane.
				float t = ray.direction.z == 0f ? 0f : (b.center.z - ray.origin.z) / ray.direction.z;
				Vector3 p = ray.GetPoint(t);
				// Ray normalizes its direction, so t is a distance: origin z -10, direction
				// (0,0,2) and a box centred at z 0 give t 10; nearer hits replace farther ones.
				if (t < 0f || t > best) continue;
				if (Mathf.Abs(p.x - b.center.x) <= b.extents.x && Mathf.Abs(p.y - b.center.y) <= b.extents.y)
				{
					best = t;
					hit = new RaycastHit { collider = c, point = p, distance = t };
				}
			}
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(new Ray(origin, direction), out hit, distance); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public class AnimationClip : Object { public float length { get; set; } = 1f; }
	public class AnimationState
	{
		public string name { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}
	/// <summary>Keeps which clip plays; a clip runs for one second of game time.</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float playStart;
		public AnimationClip clip { get; set; }
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		/// <summary>
		/// A state's length is 1 unless set and never comes from the clip, so a clip at speed 0.5
		/// plays for 2 seconds; speed 0 or below counts as 0.001, and a Loop state plays until
		/// stopped.
		/// </summary>
		public bool isPlaying { get { return playing != null && (this[playing].wrapMode == WrapMode.Loop || Time.time - playStart < this[playing].length / Mathf.Max(this[playing].speed, 1E-03f)); } }
		public bool IsPlaying(string name) { return playing == name && isPlaying; }
		public bool Play() { return Play(clip != null ? clip.name : "default"); }
		/// <summary>
		/// Any name plays and answers true; Unity returns false when the Animation has no clip of
		/// that name.
		/// </summary>
		public bool Play(string name) { playing = name; playStart = Time.time; return true; }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public System.Collections.IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}
	public class ParticleRenderer : Renderer { }

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float panLevel { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}
	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Home = 278, Menu = 319, Mouse0 = 323,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
	}

	/// <summary>Fed by the Player: a press is down in the next frame and up in the frame after.</summary>
	public static class Input
	{
		static readonly Dictionary<KeyCode, int> keyDown = new Dictionary<KeyCode, int>();
		static readonly Dictionary<int, int> mouseDown = new Dictionary<int, int>(), mouseUp = new Dictionary<int, int>();
		static readonly HashSet<int> mouseHeld = new HashSet<int>();
		static Vector3 mouse, lastMouse;
		static int moveFrame = -1;

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetKeyDown(KeyCode k) { return keyDown.TryGetValue(k, out int f) && f == Time.frameCount; }
		/// <summary>
		/// True only in the press frame, unlike Unity, where GetKey stays true while a key is held:
		/// PressKey at frame 10 gives down at 11 and up at 12.
		/// </summary>
		public static bool GetKey(KeyCode k) { return GetKeyDown(k); }
		public static bool GetKeyUp(KeyCode k) { return keyDown.TryGetValue(k, out int f) && f + 1 == Time.frameCount; }
		public static bool GetMouseButtonDown(int b) { return mouseDown.TryGetValue(b, out int f) && f == Time.frameCount; }
		public static bool GetMouseButtonUp(int b) { return mouseUp.TryGetValue(b, out int f) && f == Time.frameCount; }
		public static bool GetMouseButton(int b) { return mouseHeld.Contains(b) || GetMouseButtonDown(b) || GetMouseButtonUp(b); }
		public static float GetAxis(string name) { return 0f; }
		public static string[] GetJoystickNames() { return new string[0]; }

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static Touch[] touches
		{
			get
			{
				TouchPhase? phase = GetMouseButtonDown(0) ? TouchPhase.Began : GetMouseButtonUp(0) ? TouchPhase.Ended
					: mouseHeld.Contains(0) ? (moveFrame == Time.frameCount ? TouchPhase.Moved : TouchPhase.Stationary) : (TouchPhase?)null;
				if (phase == null) return new Touch[0];
				return new[] { new Touch { fingerId = 0, position = mouse, deltaPosition = phase == TouchPhase.Moved ? (Vector2)(mouse - lastMouse) : Vector2.zero, phase = phase.Value, tapCount = 1, deltaTime = Time.deltaTime } };
			}
		}

		/// <summary>Forgets keys and touches, as a new run starts (frame numbers begin again).</summary>
		internal static void Reset() { keyDown.Clear(); mouseDown.Clear(); mouseUp.Clear(); mouseHeld.Clear(); moveFrame = -1; }
		/// <summary>The key is down in the next frame.</summary>
		public static void PressKey(KeyCode k) { keyDown[k] = Time.frameCount + 1; }
		/// <summary>The finger (mouse button 0) goes down at a screen point in the next frame.</summary>
		public static void TouchDown(Vector3 p) { mouse = lastMouse = p; mouseDown[0] = Time.frameCount + 1; mouseHeld.Add(0); }
		/// <summary>The held finger moves to a screen point in the next frame.</summary>
		public static void TouchMove(Vector3 p) { lastMouse = mouse; mouse = p; moveFrame = Time.frameCount + 1; }
		/// <summary>The finger comes up in the next frame.</summary>
		public static void TouchUp() { mouseUp[0] = Time.frameCount + 1; mouseHeld.Remove(0); }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
	public class GUIStyleState { public Color textColor { get; set; } public Texture2D background { get; set; } }
	public class GUILayoutOption { }

	/// <summary>The on-screen debug GUI: nothing is drawn; a typed press answers true from the next button with
	/// its label, and typed text is answered by the text field of that number (in drawing order) in the next pass.</summary>
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		static string pressed, typed;
		static int typedField, fieldCount;
		/// <summary>The next button with this label answers true once.</summary>
		public static void Press(string label) { pressed = label; }
		/// <summary>The text field numbered index (0 = first drawn) of the next pass answers this text once.</summary>
		public static void Type(int index, string text) { typedField = index; typed = text; }
		/// <summary>True while a press or typed text waits for its button or field.</summary>
		public static bool Waiting { get { return pressed != null || typed != null; } }
		public static void Clear() { pressed = typed = null; }
		internal static void BeginPass() { fieldCount = 0; }
		internal static bool Pressed(string text)
		{
			if (pressed == null || text != pressed) return false;
			pressed = null;
			return true;
		}
		static string Field(string text)
		{
			// Fields are counted across TextArea and TextField from the last BeginPass: after
			// Type(1, "abc"), the first field drawn keeps its text and the second returns "abc"
			// once.
			if (fieldCount++ != typedField || typed == null) return text;
			text = typed;
			typed = null;
			return text;
		}
		public static bool Button(Rect r, string text) { return Pressed(text); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Pressed(text); }
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Label(Rect r, Texture image, GUIStyle style) { }
		public static void Box(Rect r, string text) { }
		public static string TextArea(Rect r, string text) { return Field(text); }
		public static string TextArea(Rect r, string text, GUIStyle style) { return Field(text); }
		public static string TextField(Rect r, string text) { return Field(text); }
		public static void DrawTexture(Rect r, Texture t) { }
	}
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}
