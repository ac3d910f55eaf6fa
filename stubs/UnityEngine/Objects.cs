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

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object b ? this == b : o == null && IsNull(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		public static void Destroy(Object obj) => Engine.Destroy(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root of the hierarchy even when a child object is passed, unlike Unity,
			// which applies this only to root objects and warns otherwise.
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
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool keep, self = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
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
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (sync) Engine.Sync(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => comps.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => comps.Where(c => c && c is T).Cast<T>().ToArray();
		public T[] GetComponentsInChildren<T>() =>
			Subtree().Select(t => t.gameObject).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		/// <summary>
		/// A tag that no object carries gives an empty array in this stub, unlike Unity, which
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g && g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, on, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag => go.tag;
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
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

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Call(this, methodName, Time.now + time));
		public bool IsInvoking() => Engine.invokes.Any(c => c.target == this);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Keeps the world position, rotation and scale.
		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				Engine.Sync(gameObject);
			}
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
		public Vector3 forward => rotation * Vector3.forward;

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

		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	static class Cloner
	{
		static readonly Assembly core = typeof(object).Assembly;

		// The game clones only game objects and components.
		internal static Object Clone(Object original, Vector3 pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), typeof(Component), map, 0);
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			t.position = pos;
			t.rotation = rot;
			t.localScale = src.transform.lossyScale;
			Engine.Sync(copy);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, self = src.self };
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
			// Copies every instance field, private and [NonSerialized] ones included. Unity's
			// Instantiate copies only serialized fields, so there the others keep the values the
			// new object starts with.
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
