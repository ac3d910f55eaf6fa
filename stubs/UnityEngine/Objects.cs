// Part of the plain stand-in for the Unity engine: objects, game objects, components, transforms, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get => objName; set => objName = value; }
		internal Object Copy() => (Object)MemberwiseClone();

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object b ? this == b : o == null && IsNull(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, position, rotation, parent);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.objects.Where(g => g && g.activeInHierarchy)
				.SelectMany(g => type.IsInstanceOfType(g) ? new Object[] { g } : g.comps.Where(c => c && type.IsInstanceOfType(c)).ToArray<Object>()).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type.IsSubclassOf(typeof(Object)) ? type : typeof(Object), found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool keep, self = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Engine.Sync(this);
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (Transform t in Subtree()) t.gameObject.self = value;
			Engine.Sync(this);
		}
		internal IEnumerable<Transform> Subtree() => new[] { transform }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Subtree()));

		public Component AddComponent(Type type) => AddComponent(type, true);
		internal Component AddComponent(Type type, bool sync)
		{
			if (type == typeof(Transform)) return transform;
			if (sync)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
						if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (sync) Engine.Sync(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => comps.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => comps.Where(c => c && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => comps.Where(c => c && c is T).Cast<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive) =>
			Subtree().Select(t => t.gameObject).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
		public Component GetComponentInChildren(Type type) => Subtree().Select(t => t.gameObject).Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public bool CompareTag(string t) => tag == t;

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g || !g.activeInHierarchy) continue;
				if (name.Contains('/'))
				{
					string path = name.TrimStart('/');
					int i = path.IndexOf('/');
					if (g.transform.parent == null && g.name == path.Substring(0, i) && g.transform.Find(path.Substring(i + 1)) is Transform t && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				else if (g.name == name) return g;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g && g.activeInHierarchy && g.tag == tag).ToArray();
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, on, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; if (go != null) Engine.Sync(this); }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wake;
		internal Coroutine waitFor;
		internal bool done;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Call(this, methodName, Time.now + time, -1));
		public void CancelInvoke() => Engine.invokes.RemoveAll(c => c.target == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName);
		public bool IsInvoking() => Engine.invokes.Any(c => c.target == this);
		public bool IsInvoking(string methodName) => Engine.invokes.Any(c => c.target == this && c.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine, frame = Time.frameCount };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Sync(gameObject);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t.parentT) p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
			return p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	static class Cloner
	{
		static readonly Assembly core = typeof(object).Assembly;

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
		{
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				GameObject copy = CloneTree(src, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map, 0);
				copy.name = src.name + "(Clone)";
				Transform t = copy.transform;
				if (parent != null) { t.parentT = parent; parent.children.Add(t); }
				t.position = pos ?? src.transform.position;
				t.rotation = rot ?? src.transform.rotation;
				if (parent == null) t.localScale = src.transform.lossyScale;
				Engine.Sync(copy);
				return (Object)map[original];
			}
			var o = original.Copy();
			o.name = original.name + "(Clone)";
			return o;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.comps)
				if (c && !(c is Transform)) map[c] = g.AddComponent(c.GetType(), false);
			foreach (Transform child in src.transform.children)
			{
				Transform t = CloneTree(child.gameObject, map).transform;
				t.parentT = g.transform;
				g.transform.children.Add(t);
			}
			return g;
		}

		static readonly object keep = new object();

		static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = Copy(f.GetValue(src), f.FieldType, map, depth);
					if (v != keep) f.SetValue(dst, v);
				}
		}

		// Objects inside the cloned tree map to their copies, others are shared; arrays, lists, structs and
		// serializable classes are copied; anything else Unity would not serialize keeps the clone's own value.
		static object Copy(object v, Type declared, Dictionary<object, object> map, int depth)
		{
			if (typeof(Delegate).IsAssignableFrom(declared)) return keep;
			if (v == null || v is string) return v;
			Type type = v.GetType();
			if (type.IsPrimitive || type.IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
			if (depth > 8) return v;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				Type e = type.GetElementType();
				if (a.Rank == 1 && !e.IsPrimitive && !e.IsEnum && e != typeof(string))
					for (int i = 0; i < n.Length; i++) n.SetValue(Share(Copy(a.GetValue(i), e, map, depth + 1), a.GetValue(i)), i);
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(type);
				Type e = type.GetGenericArguments()[0];
				foreach (object x in (IList)v) n.Add(Share(Copy(x, e, map, depth + 1), x));
				return n;
			}
			if (type.IsValueType)
			{
				if (type.Assembly == core) return v;
				CopyFields(v, v, type, null, map, depth + 1);
				return v;
			}
			if (type.IsSerializable && type.Assembly != core)
			{
				object n = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, n, type, null, map, depth + 1);
				return n;
			}
			return keep;
		}
		static object Share(object copied, object original) => copied == keep ? original : copied;
	}
}
