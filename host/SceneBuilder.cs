// The host's scene builder: makes the GameObjects, components and field values that Unity's scene
// files would hold. UI objects that public fields name are made by Fill: a child named after the
// field. Each UI object gets a place of its own on the UI plane, beside the screen that shows the
// map, so taps find it and a tap on the map never lands on it.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneBuilder
{
	const int COLUMNS = 45;

	static int slots;

	/// <summary>Dialogs that a field names are made under this states controller.</summary>
	public static Transform dialogRoot;

	static readonly Type[] uiTypes = {
		typeof(UIElement), typeof(UIController), typeof(UIButtonView), typeof(ScreenController), typeof(PlaneNineEditor),
		typeof(PlaneTreeEditor), typeof(UITextRenderer), typeof(UIPageView), typeof(PlayerStatusBar), typeof(UISliderFormat)
	};

	public static GameObject Object(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		var gameObject = new GameObject(name);
		if (parent == null)
			gameObject.SetActive(false);
		gameObject.transform.parent = parent;
		gameObject.transform.position = position;
		return gameObject;
	}

	public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		return Object(name, parent, position).AddComponent<T>();
	}

	/// <summary>Activates the scene's roots once every field is set, so Awake sees them as Unity's would.</summary>
	public static void Activate(params Component[] roots)
	{
		foreach (var root in roots)
			root.transform.root.gameObject.SetActive(true);
	}

	/// <summary>A UI object; preset sets fields before Fill makes the empty ones.</summary>
	public static T UI<T>(string name, Transform parent, Action<T> preset = null) where T : Component
	{
		return (T)UI(typeof(T), name, parent, c => { if (preset != null) preset((T)c); });
	}

	static Component UI(Type type, string name, Transform parent, Action<Component> preset = null)
	{
		if (typeof(Dialog).IsAssignableFrom(type) && dialogRoot != null)
			parent = dialogRoot;
		var gameObject = Object(name, parent);
		gameObject.transform.position = new Vector3(100 + slots % COLUMNS * 4, -56 + slots / COLUMNS % 29 * 4, 0);
		slots++;
		var component = gameObject.AddComponent(type);
		var controller = component as UIController;
		if (controller != null && controller.view == null)
			controller.view = gameObject.AddComponent<UIContainer>();
		var screen = component as ScreenController;
		if (screen != null && screen.view == null)
			screen.view = gameObject.AddComponent<UILayer>();
		if (preset != null)
			preset(component);
		Fill(component);
		return component;
	}

	/// <summary>Makes the UI objects that the component's empty public fields name, empty lists as Unity's
	/// serializer would, and gives listeners a size.</summary>
	public static void Fill(Component component)
	{
		foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			var value = field.GetValue(component);
			if (field.FieldType == typeof(Vector2) && field.Name == "size" && (Vector2)value == Vector2.zero)
				field.SetValue(component, new Vector2(3, 3));
			else if (value == null && field.FieldType.IsArray)
				field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			else if (value == null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
				field.SetValue(component, Activator.CreateInstance(field.FieldType));
			else if ((value as UnityEngine.Object) == null && !field.FieldType.IsAbstract && uiTypes.Any(t => t.IsAssignableFrom(field.FieldType)))
				field.SetValue(component, UI(field.FieldType, field.Name, component.transform));
		}
	}

	/// <summary>Makes a list of UI objects named name0, name1, ...</summary>
	public static T[] Many<T>(string name, int count, Transform parent) where T : Component
	{
		return Enumerable.Range(0, count).Select(i => UI<T>(name + i, parent)).ToArray();
	}
}
