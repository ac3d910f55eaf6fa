// Part of the plain stand-in for the Unity engine: the frame loop, scenes and the hooks the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 0.05f;
		public static string stopMessage;
		public static GameObject[] allObjects => objects.Where(g => g).ToArray();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Call> invokes = new List<Call>();
		static List<Call> destroys = new List<Call>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string pendingLevel;

		internal class Call
		{
			public Object target; public string method; public double due;
			public Call(Object target, string method, double due) { this.target = target; this.method = method; this.due = due; }
		}

		public static void RegisterLevel(string name, Action build) => levels[name] = build;

		internal static void LoadLevel(string name)
		{
			// A scene name that was never registered stops the whole game here, where Unity only
			// logs an error.
			if (levels.ContainsKey(name)) pendingLevel = name;
			else stopMessage = "the scene '" + name + "' is not part of these files";
		}

		public static void Frame()
		{
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				foreach (GameObject g in objects.ToArray()) if (g && g.transform.parent == null && !g.keep) Kill(g);
				objects.RemoveAll(g => !g);
				Application.loadedLevelName = name;
				levels[name]();
			}
			foreach (Component c in Live()) if (c.on && !c.started) { c.started = true; Send(c, "Start"); }
			// Every running MonoBehaviour gets Update, FixedUpdate and LateUpdate exactly once per
			// frame, in that order. Unity instead runs FixedUpdate on its own fixed step, before
			// Update, zero or several times per frame.
			foreach (string message in new[] { "Update", "FixedUpdate", "LateUpdate" })
				foreach (Component c in Live()) if (c.on && c.started) Send(c, message);
			foreach (Call call in invokes.ToArray())
			{
				if (call.due > Time.now + 1e-4 || !invokes.Contains(call)) continue;
				invokes.Remove(call);
				if (call.target) Send((Component)call.target, call.method);
			}
			invokes.RemoveAll(c => !c.target);
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].due <= Time.now + 1e-4) { Kill(destroys[i].target); destroys.RemoveAt(i--); }
			objects.RemoveAll(g => !g);
			Input.Clear();
			Time.now += Time.deltaTime;
			Time.realtimeSinceStartup += frameTime;
		}

		public static void Pause(bool paused)
		{
			foreach (Component c in Live()) Send(c, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (Component c in Live()) Send(c, "OnApplicationQuit");
			stopMessage = "the game has quit";
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g && g.transform.parent == null) Kill(g);
			objects.Clear(); invokes.Clear(); destroys.Clear();
			pendingLevel = stopMessage = null;
			Application.loadedLevelName = null;
			Time.now = 0;
			Time.realtimeSinceStartup = 0;
			Input.Clear();
			PlayerPrefs.DeleteAll();
		}

		static List<Component> Live() => objects.Where(g => g).SelectMany(g => g.comps).Where(c => c is MonoBehaviour).ToList();

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static void Send(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour) || !c) return;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null }); }
			catch (TargetInvocationException x) { Console.Error.WriteLine(x.InnerException); }
		}

		// Brings every component of the tree to its state: Awake once active, OnEnable / OnDisable on changes.
		internal static void Sync(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) Sync(c);
			foreach (Transform t in g.transform.children.ToArray()) Sync(t.gameObject);
		}

		internal static void Sync(Component c)
		{
			if (!c || c.go == null) return;
			if (!c.awoken && c.go.activeInHierarchy) { c.awoken = true; Send(c, "Awake"); }
			bool on = c && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
			if (on == c.on) return;
			c.on = on;
			Send(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object obj)
		{
			if (obj) destroys.Add(new Call(obj, null, Time.now));
		}

		internal static void Kill(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				var all = g.Subtree().SelectMany(t => t.gameObject.comps).ToArray();
				foreach (Component c in all) if (c.on) { c.on = false; Send(c, "OnDisable"); }
				foreach (Component c in all) if (c.awoken) Send(c, "OnDestroy");
				foreach (Transform t in g.Subtree().ToArray()) { t.gameObject.destroyed = true; foreach (Component c in t.gameObject.comps) c.destroyed = true; }
				g.transform.parentT?.children.Remove(g.transform);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c.on) { c.on = false; Send(c, "OnDisable"); }
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else obj.destroyed = true;
		}
	}

	public static class Time
	{
		internal static double now;
		public static float time => (float)now;
		/// <summary>
		/// Always 0.05 in this stub, where Unity measures each frame.
		/// </summary>
		public static float deltaTime => Engine.frameTime;
		/// <summary>
		/// Grows by 0.05 per Engine.Frame in this stub, rather than with the real clock as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 960 by 640 in this stub, where Unity reports the actual screen.
		/// </summary>
		public static int width = 960, height = 640;
	}
}
