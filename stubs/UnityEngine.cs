// Stand-in for the Unity engine: only the members that the game's scripts call, and a small frame loop
// (Engine) that plays the editor's part: Awake, Start, Update, InvokeRepeating and coroutines, with a
// fixed Time.deltaTime for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return a || b ? ReferenceEquals (a, b) : true;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override string ToString ()
		{
			return name;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which keeps the target alive when a new scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
		}

		/// <summary>
		/// Searches inactive objects too in this stub, whereas Unity's FindObjectOfType returns
		/// only active ones by default.
		/// </summary>
		public static T FindObjectOfType<T> () where T : Component
		{
			return Engine.scene.Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class GameObject : Object
	{
		public readonly List<Component> components = new List<Component> ();

		public bool activeSelf { get; private set; } = true;

		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			Engine.scene.Add (this);
			transform = AddComponent<Transform> ();
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			Engine.Send (component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Step (new Engine.Job { owner = this, routine = routine });
		}

		public void StartCoroutine (string methodName)
		{
			Engine.Step (new Engine.Job { owner = this, name = methodName, routine = (IEnumerator)Engine.Send (this, methodName) });
		}

		public void StopCoroutine (string methodName)
		{
			Engine.routines.RemoveAll (j => j.owner == this && j.name == methodName);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add (new Engine.Job { owner = this, name = methodName, time = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (j => j.owner == this && j.name == methodName);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;

		/// <summary>
		/// Empty here, so the transform never turns, while Unity rotates it to face the target.
		/// </summary>
		public void LookAt (Transform target)
		{
		}
	}

	public class Animator : Component
	{
		public float speed = 1;

		/// <summary>
		/// Ignores its arguments in this stub, whereas Unity stores the parameter for the animation
		/// state machine.
		/// </summary>
		public void SetInteger (string name, int value)
		{
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance (current, target);
			if (distance <= maxDistanceDelta) {
				return target;
			}
			float k = maxDistanceDelta / distance;
			return new Vector3 (current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 seconds for every frame here, unlike Unity, where it is the measured time
		/// since the previous frame.
		/// </summary>
		public const float deltaTime = 0.02f;

		public static float time { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held only in memory in this stub, so nothing survives the process, while Unity keeps
		/// PlayerPrefs on disk between runs.
		/// </summary>
		public static readonly SortedDictionary<string, object> saved = new SortedDictionary<string, object> ();

		public static bool HasKey (string key)
		{
			return saved.ContainsKey (key);
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return saved.TryGetValue (key, out object value) && value is int i ? i : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			saved [key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return saved.TryGetValue (key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			saved [key] = value;
		}

		public static void DeleteAll ()
		{
			saved.Clear ();
		}
	}

	public static class Application
	{
		public static string bundleIdentifier = "com.example.dinotrain";
		public static string productName = "Dino Train";

		/// <summary>
		/// Only logs here; Unity hands the URL to the device to open.
		/// </summary>
		public static void OpenURL (string url)
		{
			Debug.Log ("Opening " + url);
		}

		public static void Quit ()
		{
			Debug.Log ("Application quits");
			Engine.quit = true;
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient ();

		public string text, error;
		public volatile bool isDone;

		public WWW (string url)
		{
			client.GetStringAsync (url).ContinueWith (t => {
				if (t.IsCompletedSuccessfully) {
					text = t.Result;
				} else {
					error = t.Exception.GetBaseException ().Message;
				}
				isDone = true;
			});
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Texture2D : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static T Load<T> (string path) where T : TextAsset, new()
		{
			string file = Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault ();
			return file == null ? null : new T { name = path, text = File.ReadAllText (file) };
		}
	}

	public static class Engine
	{
		public class Job
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator routine;
			public WWW www;
			public float time, rate;
		}

		public static readonly List<GameObject> scene = new List<GameObject> ();
		public static readonly List<Job> routines = new List<Job> (), invokes = new List<Job> ();
		public static bool quit;

		public static void Reset ()
		{
			foreach (GameObject g in scene) {
				g.destroyed = true;
				g.components.ForEach (c => c.destroyed = true);
			}
			scene.Clear ();
			routines.Clear ();
			invokes.Clear ();
			Time.time = 0;
			quit = false;
		}

		public static GameObject Find (string name)
		{
			return scene.Find (g => g.name == name);
		}

		public static object Send (Object target, string method)
		{
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m == null ? null : m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static void Step (Job job)
		{
			routines.Remove (job);
			if (job.routine.MoveNext ()) {
				object yielded = job.routine.Current;
				job.www = yielded as WWW;
				job.time = Time.time + (yielded is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
				routines.Add (job);
			}
		}

		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = scene.Where (g => g.activeSelf).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour b in behaviours.Where (b => !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
			behaviours.ForEach (b => Send (b, "Update"));
			foreach (Job j in invokes.ToArray ()) {
				if (invokes.Contains (j) && j.time <= Time.time) {
					j.time += j.rate;
					Send (j.owner, j.name);
				}
			}
			foreach (Job j in routines.ToArray ()) {
				if (routines.Contains (j) && (j.www != null ? j.www.isDone : j.time <= Time.time)) {
					Step (j);
				}
			}
		}

		public static void Run (float seconds)
		{
			for (int i = (int)Math.Round (seconds / Time.deltaTime); i > 0 && !quit; i--) {
				Frame ();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
