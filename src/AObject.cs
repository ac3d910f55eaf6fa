using UnityEngine;

/// <summary>
/// Base of the game's scene objects: a cached transform and a switch for the object's renderers.
/// </summary>
public class AObject : MonoBehaviour
{
	Transform cachedTransform;
	bool visible = true;

	public Transform goTransform {
		get {
			if (cachedTransform == null) cachedTransform = transform;
			return cachedTransform;
		}
	}

	public Vector3 position {
		get { return goTransform.position; }
		set { goTransform.position = value; }
	}

	public Quaternion rotation {
		get { return goTransform.rotation; }
		set { goTransform.rotation = value; }
	}

	public Vector3 forward {
		get { return goTransform.forward; }
	}

	public virtual bool show {
		get { return visible; }
		set {
			visible = value;
			foreach (Renderer r in GetComponentsInChildren<Renderer> ()) r.enabled = value;
		}
	}

	public T Instantiate<T> (Vector3 position, Quaternion rotation) where T : AObject
	{
		return (T) Instantiate ((Object) this, position, rotation);
	}
}
