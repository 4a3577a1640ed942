// Stand-in for the rest of the Unity engine the scripts call: time, input, screen, application, logging, PlayerPrefs, Animator, renderers, textures, audio, camera, immediate-mode drawing, WWW and inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Host.now;
		/// <summary>
		/// Starts at Host.FrameTime (0.02 s) and only the host changes it, whereas Unity sets it
		/// from each real frame's length; fixedDeltaTime here is read-only and tied to the same
		/// constant, while Unity lets scripts assign it.
		/// </summary>
		public static float deltaTime { get; internal set; } = Host.FrameTime;
		public static float fixedDeltaTime => Host.FrameTime;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static readonly HashSet<int> buttons = new HashSet<int>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) => buttons.Contains(button);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		/// <summary>
		/// An axis the host never set reads as 0, whereas Unity throws an ArgumentException for an
		/// axis name missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public enum SystemLanguage { English, Russian, Unknown }

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		/// <summary>Loads the level at the end of the frame through the scene builder the host registered.</summary>
		public static void LoadLevel(string name) => Host.pendingLevel = name;
		/// <summary>
		/// Nothing is opened: the address is only recorded and logged, whereas Unity passes it to
		/// the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url)
		{
			Host.openedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.log.Add(message?.ToString());
			Console.WriteLine(message);
		}
		public static void LogError(object message)
		{
			Host.errors.Add(message?.ToString());
			Log("Error: " + message);
		}
	}

	/// <summary>Kept in a file, PLAYERPREFS_PATH or PlayerPrefs.txt beside the program, so a second start remembers the first.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string[] p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
						prefs[p[1]] = p[0] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : float.Parse(p[2], CultureInfo.InvariantCulture);
				return prefs;
			}
		}

		static void Save() => File.WriteAllLines(FilePath, Prefs.Select(kv => (kv.Value is int ? "i" : "f") + "\t" + kv.Key + "\t" + ((IFormattable)kv.Value).ToString(null, CultureInfo.InvariantCulture)));
		internal static void Forget() => prefs = null;

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		/// <summary>
		/// Each SetInt, SetFloat, DeleteKey and DeleteAll rewrites the whole file at once, whereas
		/// Unity keeps changes in memory until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Prefs[key] = value; Save(); }
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) => name == state;
	}

	/// <summary>Keeps the current state, the parameters and the IK goals; no clip plays.</summary>
	public class Animator : Behaviour
	{
		[NonSerialized] string state = "";
		[NonSerialized] readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// The state switches at once, so GetCurrentAnimatorStateInfo reports it in the same frame
		/// and ignores layerIndex; Unity applies Play at the next animator update.
		/// </summary>
		public void Play(string stateName) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
		/// <summary>
		/// A parameter never set reads as default(T) with no message, whereas Unity logs a warning
		/// that the parameter does not exist.
		/// </summary>
		T Get<T>(string key) => values.TryGetValue(key, out object v) ? (T)v : default(T);
		public void SetInteger(string name, int value) => values[name] = value;
		public int GetInteger(string name) => Get<int>(name);
		public void SetBool(string name, bool value) => values[name] = value;
		public bool GetBool(string name) => Get<bool>(name);
		public void SetFloat(string name, float value) => values[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => values["IKPosition" + goal] = goalPosition;
		public Vector3 GetIKPosition(AvatarIKGoal goal) => Get<Vector3>("IKPosition" + goal);
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => values["IKRotation" + goal] = goalRotation;
		public Quaternion GetIKRotation(AvatarIKGoal goal) => Get<Quaternion>("IKRotation" + goal);
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) => values["IKPositionWeight" + goal] = value;
		public float GetIKPositionWeight(AvatarIKGoal goal) => Get<float>("IKPositionWeight" + goal);
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) => values["IKRotationWeight" + goal] = value;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;
		/// <summary>The first read gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get
			{
				// The copy keeps the source's name unchanged, whereas Unity appends " (Instance)"
				// to it.
				if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = false; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public List<float> blendShapeWeights = new List<float>();
		public void SetBlendShapeWeight(int index, float value)
		{
			while (blendShapeWeights.Count <= index) blendShapeWeights.Add(0f);
			blendShapeWeights[index] = value;
		}
		public float GetBlendShapeWeight(int index) => index < blendShapeWeights.Count ? blendShapeWeights[index] : 0f;
	}

	public class LineRenderer : Renderer
	{
		public List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
		/// <summary>
		/// Any index grows the list, whereas Unity reports an error for an index at or beyond
		/// positionCount.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
			while (positions.Count <= index) positions.Add(Vector3.zero);
			positions[index] = position;
		}
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// depth is ignored; Unity creates a depth buffer of that many bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// pivot and pixelsPerUnit are dropped, whereas Unity's sprite keeps both.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, name = texture?.name };
	}

	/// <summary>The legacy particle emitter: art, nothing is emitted.</summary>
	public class ParticleEmitter : Component { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public int playCount;
		/// <summary>
		/// Only counts the call; no sound plays.
		/// </summary>
		public void Play() => playCount++;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		/// <summary>The enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main => Host.Live(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		/// <summary>
		/// Ignores rect and orthographicSize and starts the ray at the camera's position; Unity
		/// honours the viewport rect and orthographic mode and starts the ray on the near clip
		/// plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (position.x / Screen.width * 2f - 1f) * t * Screen.width / Screen.height, y = (position.y / Screen.height * 2f - 1f) * t;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public enum EventType { Repaint, Layout }

	public class Event
	{
		public static Event current;
		public EventType type;
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) => Host.drawn.Add("DrawTexture " + screenRect + " " + texture?.name);
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) => Host.drawn.Add("DrawTexture " + screenRect + " " + texture?.name + " " + mat?.name);
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => Host.drawn.Add("RotateAroundPivot " + angle.ToString("F1", CultureInfo.InvariantCulture) + " " + pivotPoint);
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawSphere(Vector3 center, float radius) => Host.drawn.Add("Sphere " + center + " " + radius.ToString(CultureInfo.InvariantCulture) + " " + color);
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
		/// <summary>A name it doesn't know gets the next free user layer, 8 and up.</summary>
		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for an unknown name. Here the first unknown name gets 8 + 5 - 5 = 8
			// and the next gets 9.
			if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = 8 + layers.Count - 5;
			return layer;
		}
	}

	public class CanvasRenderer
	{
		readonly UI.Graphic graphic;
		internal CanvasRenderer(UI.Graphic graphic) { this.graphic = graphic; }
		public float GetAlpha() => graphic.Alpha;
	}

	public class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) => fields[fieldName] = value;
		public void AddField(string fieldName, int i) => fields[fieldName] = i.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>Asks the handler the host registered for the address's host name; with none it ends with an error, as an unreachable server would.</summary>
	public class WWW
	{
		public readonly string url;
		public string error;
		public byte[] bytes;
		public bool isDone;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Uri uri = new Uri(url);
			if (!Host.webHosts.TryGetValue(uri.Host, out Func<string, WWWForm, byte[]> handler)) error = "Cannot resolve destination host";
			else if ((bytes = handler(uri.AbsolutePath, form ?? new WWWForm())) == null) error = "404 Not Found";
			// The request finishes inside the constructor, whereas Unity's WWW runs across frames
			// with isDone false until it ends.
			isDone = true;
		}

		public string text => bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);

		/// <summary>A PNG's size from its header; anything else gives Unity's 8x8 question-mark texture.</summary>
		public Texture2D texture
		{
			get
			{
				bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				int Read(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
				return png ? new Texture2D(Read(16), Read(20)) { name = url } : new Texture2D(8, 8);
			}
		}
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class HideInInspector : Attribute { }
	/// <summary>
	/// These attributes keep none of their arguments, whereas Unity's store them, for example min
	/// and max in RangeAttribute.
	/// </summary>
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
