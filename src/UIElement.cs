using UnityEngine;

/// <summary>
/// Base of every UI piece. It keeps its own shown flag and turns the renderers of its own object
/// on or off; children are left to containers. depth orders listeners that overlap.
/// </summary>
public class UIElement : AObject {

	public int depth;

	bool isShown = true;

	public override bool show {
		get { return isShown; }
		set {
			isShown = value;
			foreach (Renderer r in GetComponents<Renderer>()) r.enabled = value;
		}
	}

	public Transform uiTransform {
		get { return goTransform; }
	}

	public Vector3 localPosition {
		get { return goTransform.localPosition; }
		set { goTransform.localPosition = value; }
	}

	public Vector3 scale {
		set { goTransform.localScale = value; }
	}
}
