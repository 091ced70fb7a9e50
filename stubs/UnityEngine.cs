// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI): only the
// members that the game's scripts and the host call. PlayerLoop.cs plays the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Destroys at once, while Unity waits for the end of the frame; awoken behaviours on
		/// still-active objects get OnDisable, but OnDestroy is never sent.
		/// </summary>
		public static void Destroy(Object target)
		{
			GameObject gameObject = target as GameObject;
			if(gameObject != null)
			{
				foreach(Transform child in gameObject.transform.children.ToArray())
				{
					Destroy(child.gameObject);
				}
				foreach(Component component in gameObject.components)
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if(behaviour != null && behaviour.awoken && gameObject.activeInHierarchy)
					{
						PlayerLoop.Send(behaviour, "OnDisable");
					}
					component.destroyed = true;
				}
				PlayerLoop.objects.Remove(gameObject);
			}
			target.destroyed = true;
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = (object)a == null || a.destroyed;
			bool bIsNull = (object)b == null || b.destroyed;
			return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only sets the flag; unlike Unity, it sends no OnEnable or OnDisable.
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			// Matches whole names only; Unity also reads a name containing '/' as a path down the
			// hierarchy.
			return PlayerLoop.objects.Find(delegate(GameObject found) { return found.name == name && found.activeInHierarchy; });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.Step(new PlayerLoop.Routine { owner = this, body = routine });
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.routines.RemoveAll(delegate(PlayerLoop.Routine running) { return running.owner == this; });
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Unlike Unity, this keeps localPosition rather than the world position, leaves
				// the child in its old parent's list, and has no case for null, which Unity takes
				// as unparenting.
				parentTransform = value;
				value.children.Add(this);
			}
		}

		// Children follow their parent's position only; the scenes rotate no parents.
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0, 0, 1); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		public Transform FindChild(string name)
		{
			return children.Find(delegate(Transform child) { return child.name == name; });
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Yaw about the world's up, then pitch; nothing here rolls, so upwards is always Vector3.up.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			double yaw = Math.Atan2(forward.x, forward.z) / 2;
			double pitch = -Math.Asin(forward.y / forward.magnitude) / 2;
			float cosYaw = (float)Math.Cos(yaw), sinYaw = (float)Math.Sin(yaw);
			float cosPitch = (float)Math.Cos(pitch), sinPitch = (float)Math.Sin(pitch);
			return new Quaternion(cosYaw * sinPitch, sinYaw * cosPitch, -sinYaw * sinPitch, cosYaw * cosPitch);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2;
			return v + t * q.w + Vector3.Cross(axis, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Clamp01(float f) { return Math.Max(0, Math.Min(1, f)); }
	}

	public class Time
	{
		public static float timeScale = 1;
		public static float time;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime
		{
			// Each frame is exactly fixedDeltaTime here, so deltaTime is 0.02 s times timeScale: 0
			// while paused, 0.01 at 0.5; Unity measures the real frame time.
			get { return fixedDeltaTime * timeScale; }
		}
	}

	public enum KeyCode
	{
		Escape
	}

	// The host presses keys for one frame and sets axes until it changes them.
	public class Input
	{
		public static List<KeyCode> pressed = new List<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			// An axis never set reads 0; Unity throws for an axis missing from its input settings.
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public class Application
	{
		static NetworkReachability? reachability;

		public static void Quit()
		{
			PlayerLoop.quit = true;
		}

		public static int loadedLevel
		{
			get { return PlayerLoop.scenes.IndexOf(PlayerLoop.activeScene); }
		}

		public static string loadedLevelName
		{
			get { return PlayerLoop.activeScene; }
		}

		public static void LoadLevel(int index)
		{
			SceneManagement.SceneManager.LoadScene(PlayerLoop.scenes[index]);
		}

		// Follows the machine's network unless a test sets it.
		public static NetworkReachability internetReachability
		{
			get { return reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable); }
			set { reachability = value; }
		}
	}

	public class Screen
	{
		public static int sleepTimeout;
	}

	public class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	// Kept in a file beside the binaries, written by Save.
	public class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> values = File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();

		public static int GetInt(string key) { return (int)GetFloat(key); }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void DeleteAll() { values.Clear(); }

		public static float GetFloat(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
		}

		public static void Save()
		{
			File.WriteAllLines(file, values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Fetches file:// and http:// at once; a yield on it resumes the next frame.
	public class WWW
	{
		public string text;
		public string error;

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetStringAsync(uri).Result;
			}
			catch(Exception e)
			{
				error = e.Message;
			}
		}
	}

	public class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			// Only text assets load here: for any other T the cast gives null, where Unity would
			// load that asset type.
			return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
		}
	}

	// A sound device is not here: the source keeps its volume and plays nothing.
	public class AudioSource : Component
	{
		public float volume = 1;

		public void Play()
		{
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Ignored: AddComponent here adds no required components, which Unity adds itself.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	// Loads happen at the end of the frame that asks for them.
	public class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			PlayerLoop.pendingScene = sceneName;
		}

		public static void LoadSceneAsync(string sceneName)
		{
			// Identical to LoadScene here, returning no AsyncOperation and loading nothing in the
			// background, unlike Unity.
			LoadScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			Scene scene = new Scene();
			scene.name = PlayerLoop.activeScene;
			return scene;
		}
	}
}

namespace UnityEngine.UI
{
}
