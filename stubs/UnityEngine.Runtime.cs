// Stand-in for the Unity engine's runtime services and built-in components: time, input, screen, camera,
// player prefs, application, debug log, renderers, materials, sprites, textures, animator, audio, resources,
// 2D colliders, scene manager and pointer events. Fed and stepped by Engine.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode
	{
		Alpha1 = 49, Alpha2, Alpha3,
		A = 97
	}

	public static class Input
	{
		public static Vector3 mousePosition => Engine.mousePosition;
		public static bool GetKeyDown(KeyCode key) => Engine.frameKeys.Contains(key);
		public static bool GetMouseButton(int button) => button >= 0 && button < 3 && Engine.mouseHeld[button];
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		/// <summary>
		/// These can be set here and start at 1280 by 720, whereas Unity's Screen.width and height
		/// are read-only and report the actual window size.
		/// </summary>
		public static int height { get; set; } = 720;
	}

	/// <summary>Orthographic camera looking down +z; viewport (0,0)-(1,1) spans 2*orthographicSize*aspect by 2*orthographicSize.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindAll<Camera>(false)) if (c.isEnabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// Always projects orthographically and ignores camera rotation and the orthographic flag,
		/// while Unity uses a perspective projection when orthographic is false.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
			worldPoint.z = rect.position.z;
			// Always reports success, whereas Unity returns false when the ray through the screen
			// point does not meet the rectangle's plane.
			return true;
		}
	}

	/// <summary>Kept in memory; Save writes the file Engine.Reset named, one "type TAB key TAB value" line per key.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> data;

		static Dictionary<string, object> Data { get { if (data == null) Open(null); return data; } }

		internal static void Open(string path)
		{
			path = string.IsNullOrEmpty(path) ? Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") : path;
			file = Path.GetFullPath(string.IsNullOrEmpty(path) ? "playerprefs.prefs" : path);
			data = new Dictionary<string, object>();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") data[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") data[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else data[key] = v;
			}
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Data)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(file);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key) => Data.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => Data[key] = value;
		public static void SetString(string key, string value) => Data[key] = value ?? "";
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) => Data.Remove(key);
	}

	public static class Application
	{
		/// <summary>
		/// Fixed values here, whereas Unity's report the actual play and editor state.
		/// </summary>
		public static bool isPlaying => true;
		public static bool isEditor => false;
		/// <summary>
		/// Points at a StreamingAssets folder beside the program's base directory, not at Unity's
		/// location inside the player's data folder.
		/// </summary>
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static void OpenURL(string url) => Engine.Record("url " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Record("log " + message);
		public static void LogError(object message) => Engine.Record("error " + message);
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			foreach (KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
		}
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		internal override Object CloneObject() => new Material(this);
	}

	public class SpriteRenderer : Component
	{
		Material shared;
		[NonSerialized] Material instance;
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
		public int sortingLayerID { get; set; }
		/// <summary>The renderer's own copy of its material, made on first use (like Unity).</summary>
		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = new Material(shared);
					instance.name = (shared == null ? "Default" : shared.name) + " (Instance)";
					shared = instance;
				}
				return instance;
			}
			set { shared = instance = value; }
		}
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes the size from PNG (IHDR) or JPEG (SOF) data; pixels are not decoded.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' && data[12] == 'I' && data[13] == 'H')
			{
				width = Big(data, 16, 4);
				height = Big(data, 20, 4);
				return true;
			}
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
			for (int i = 2; i + 8 < data.Length;)
			{
				if (data[i] != 0xFF) { i++; continue; }
				int m = data[i + 1];
				if (m == 0xFF) { i++; continue; }
				if (m == 0x01 || (m >= 0xD0 && m <= 0xD8)) { i += 2; continue; }
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					height = Big(data, i + 5, 2);
					width = Big(data, i + 7, 2);
					return true;
				}
				i += 2 + Big(data, i + 2, 2);
			}
			return false;
		}

		static int Big(byte[] d, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++) v = (v << 8) | d[at + i];
			return v;
		}
	}

	public class Sprite : Object
	{
		internal Sprite() { }
		public Texture2D texture { get; internal set; }
		/// <summary>
		/// The rect and pivot are ignored and only the texture is kept, unlike Unity, which cuts
		/// the sprite from that rect of the texture around the pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed { get; set; } = 1f;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		/// <summary>
		/// A trigger is stored as a bool that stays true, so GetBool reads it as set; Unity resets
		/// a trigger once a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) => bools[name] = true;
	}

	public class AudioClip : Object
	{
		internal AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	/// <summary>Play ("track clip") and PlayOneShot ("sound clip") are recorded; time runs with the frames (unscaled).</summary>
	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying => playing;

		public void Play()
		{
			if (clip == null || !ActiveAndEnabled) return;
			time = 0f;
			playing = true;
			Engine.playingAudio.Add(this);
			Engine.Record("track " + clip.name);
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
			Engine.playingAudio.Remove(this);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null && ActiveAndEnabled) Engine.Record("sound " + clip.name);
		}

		internal void Advance(float dt)
		{
			time += dt;
			if (clip != null && time < clip.length) return;
			if (loop && clip != null && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}

	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

		/// <summary>No asset files: a Sprite is a blank 1x1 placeholder, an AudioClip a silent 60 s clip, both named after the path; anything else null.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if (loaded.TryGetValue((typeof(T), path), out Object o) && o) return (T)o;
			if (typeof(T) == typeof(Sprite)) o = new Sprite { name = path, texture = new Texture2D(1, 1) { name = path } };
			else if (typeof(T) == typeof(AudioClip)) o = new AudioClip(path, 60f);
			else return null;
			loaded[(typeof(T), path)] = o;
			return (T)o;
		}
	}

	public class BoxCollider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.LossyScale;
				Vector3 c = transform.position + Vector3.Scale(s, offset);
				return new Bounds(c, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
	}

	public enum FontStyle { Normal, Italic }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Scenes are built by the host's sceneBuilder (see Engine). Loading during a frame happens at its end.</summary>
	public static class SceneManager
	{
		public static Action<string> sceneBuilder;
		/// <summary>
		/// Handlers get only the scene name; Unity's sceneLoaded passes the Scene and the load
		/// mode, and its sceneUnloaded passes the Scene.
		/// </summary>
		public static event Action<string> sceneLoaded;
		public static event Action<string> sceneUnloaded;

		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

		internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(name);
		internal static void RaiseUnloaded(string name) => sceneUnloaded?.Invoke(name);
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Empty in this stub; Unity's pointer event data carries the pointer position, the button and
	/// other details.
	/// </summary>
	public class PointerEventData
	{
	}

	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
