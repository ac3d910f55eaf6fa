using UnityEngine;

/// <summary>
/// Controls a view: showing the controller shows its view. A controller without a view keeps
/// its own flag.
/// </summary>
public class UIController : MonoBehaviour {

	public UIElement view;

	bool isShown = true;

	/// <summary>
	/// Returns null when no object of that type is in the scene.
	/// </summary>
	public static T Find<T>() where T : UIController {
		return FindObjectOfType(typeof(T)) as T;
	}

	public virtual bool show {
		get { return view != null ? view.show : isShown; }
		set {
			isShown = value;
			if (view != null) view.show = value;
		}
	}

	/// <summary>
	/// The topmost controller among the ancestors, or this one when there is none.
	/// </summary>
	public UIController rootController {
		get {
			UIController root = this;
			for (Transform t = transform.parent; t != null; t = t.parent) {
				UIController controller = t.GetComponent<UIController>();
				if (controller != null) root = controller;
			}
			return root;
		}
	}

	/// <summary>
	/// Called by a states controller right after it has shown this one.
	/// </summary>
	public virtual void ViewDidAppear (){
	}
}
