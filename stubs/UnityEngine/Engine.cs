// Stand-in for the Unity engine (not Unity): the player loop that the host drives, with scenes,
// prefabs, frames, timed calls, the messages Unity sends to scripts by name, and the engine's
// static services (Time, Application, Input, Debug, PlayerPrefs, Random).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the host program does in Unity's place: registers scene builders, loads a scene, steps
	/// frames and sets the input and the pointer-over-UI state.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool pointerOverUI, quit;
		internal static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(Object target, float due)> destroys = new List<(Object, float)>();
		internal static int pendingLevel = -1;
		private static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			objects.Clear();
			touches.Clear();
			keysDown.Clear();
			invokes.Clear();
			destroys.Clear();
			pointerOverUI = quit = false;
			pendingLevel = -1;
			Time.timeScale = 1;
			Time.time = Time.realtimeSinceStartup = 0;
		}

		public static void AddScene(int index, string name, Action build)
		{
			scenes[index] = (name, build);
		}

		/// <summary>
		/// Takes a built object out of the scene: a prefab gets no messages and is not found.
		/// </summary>
		public static void Prefab(GameObject prefab)
		{
			foreach (GameObject g in prefab.Tree())
			{
				objects.Remove(g);
			}
		}

		public static void Load(int level)
		{
			foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
			{
				Kill(root);
			}
			List<GameObject> kept = objects.ToList();
			Application.loadedLevel = level;
			Application.loadedLevelName = scenes[level].name;
			scenes[level].build();
			Awake(objects);
			foreach (GameObject g in kept)
			{
				Send(g, "OnLevelWasLoaded", level);
			}
		}

		public static void Step(float frame)
		{
			Time.deltaTime = frame * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frame;
			foreach (var call in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(call);
				if (call.target)
				{
					Send(call.target, call.method);
				}
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
			{
				foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
				{
					Send(b, message);
				}
			}
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
			{
				destroys.Remove(d);
				Kill(d.target);
			}
			CheckVisibility();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				Load(level);
			}
		}

		/// <summary>
		/// Sends a message to every script on the object, as Unity does for contacts.
		/// </summary>
		public static void Send(GameObject target, string message, params object[] args)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
			{
				Send(b, message, args);
			}
		}

		internal static void Send(MonoBehaviour target, string message, params object[] args)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method))
			{
				method = methods[(type, message)] = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try
			{
				method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, a script's exception goes to the log and the frame goes on.
				Debug.Log(e.InnerException);
			}
		}

		internal static void Awake(List<GameObject> created)
		{
			foreach (MonoBehaviour b in created.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				if (!b.awoken && !b.destroyed)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
		}

		/// <summary>
		/// OnBecameInvisible goes once, to the scripts of an object whose Renderer leaves the main
		/// camera's horizontal view; a renderer is as wide as its object's scale.
		/// </summary>
		private static void CheckVisibility()
		{
			Camera camera = Camera.main;
			if (!camera)
			{
				return;
			}
			foreach (Renderer r in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Renderer>()).ToList())
			{
				float reach = camera.orthographicSize * camera.aspect + Math.Abs(r.transform.lossyScale.x) / 2;
				bool seen = Math.Abs(r.transform.position.x - camera.transform.position.x) <= reach;
				if (r.visible && !seen)
				{
					Send(r.gameObject, "OnBecameInvisible");
				}
				r.visible = seen;
			}
		}

		private static void Kill(Object target)
		{
			GameObject g = (GameObject)target;
			g.transform.parentTransform?.children.Remove(g.transform);
			foreach (GameObject part in g.Tree().ToList())
			{
				part.destroyed = true;
				part.components.ForEach(c => c.destroyed = true);
				objects.Remove(part);
			}
		}

		/// <summary>
		/// Copies a hierarchy with its components and their field values; references that lead
		/// inside the original hierarchy are pointed at the copies.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Copy(original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						if (value is Array array)
						{
							Array copy = (Array)array.Clone();
							for (int i = 0; i < copy.Length; i++)
							{
								if (copy.GetValue(i) is object item && map.TryGetValue(item, out object mapped))
								{
									copy.SetValue(mapped, i);
								}
							}
							f.SetValue(c, copy);
						}
						else if (value != null && map.TryGetValue(value, out object mapped))
						{
							f.SetValue(c, mapped);
						}
					}
				}
			}
			return clone;
		}

		private static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject clone = (GameObject)original.Copy();
			map[original] = clone;
			clone.components = new List<Component>();
			foreach (Component c in original.components)
			{
				Component copy = (Component)c.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			clone.transform = (Transform)map[original.transform];
			clone.transform.children = new List<Transform>();
			clone.transform.parentTransform = parent;
			parent?.children.Add(clone.transform);
			objects.Add(clone);
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, clone.transform, map);
			}
			return clone;
		}
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName;

		// The load happens at the end of the frame.
		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index;
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount
		{
			get { return Engine.touches.Count; }
		}

		public static Vector3 mousePosition
		{
			get { return Engine.mousePosition; }
		}

		public static Touch GetTouch(int index)
		{
			return Engine.touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysDown.Contains(key);
		}
	}

	public static class Debug
	{
		// The player log goes to standard error.
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	/// <summary>
	/// Stored values live in a file, by default playerprefs.txt in the working folder, or the path
	/// in UNITY_PLAYERPREFS, so they outlive a restart as on a device.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedPath;

		public static string Path
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt"; }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (loadedPath != Path)
				{
					loadedPath = Path;
					values = File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		private static string Get(string key)
		{
			return Values.TryGetValue(key, out string value) ? value : null;
		}

		private static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(Path, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key) is string v ? int.Parse(v) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Get(key) is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key) ?? defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
