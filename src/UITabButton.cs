/*
 * Tab that acts on touch begin, not release: it presses its view and raises onClicked at once.
 * Show, disable and selected forward to the optional view and keep their own flags. A disabled or
 * already selected tab fails Contains, so it gets no touches and cannot be clicked again.
 */
using UnityEngine;

public class UITabButton : UIElement, UIEventListener {

	public UIButtonView view;
	public Vector2 size;

	public event System.Action<UITabButton> onClicked;

	bool isSelected = false;
	bool isDisabled = false;

	public override bool show {
		get { return base.show; }
		set {
			base.show = value;
			if (view != null) {
				view.Show(value);
			}
		}
	}
	
	public bool disable {
		get { return isDisabled; }
		set { 
			if (view != null) {
				view.Disable(value);
			}
			isDisabled = value;
		}
	}
	
	public bool selected {
		get { return isSelected; }
		set {
			if (view != null) {
				view.Select(value);
			}
			isSelected = value;
		}
	}
	
	Rect bound {
		get { 
			Vector3 p = position;
			return new Rect(p.x - size.x / 2f, p.y - size.y / 2f, size.x, size.y); }
	}

	void OnDrawGizmos(){
		if (show) {
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(position, new Vector3(size.x, size.y, 0f));
		}
	}

	void OnClicked (){
		if (onClicked != null) onClicked(this);
	}

	#region UIEventListener implementation
	public int order {
		get { return depth; }
	}
	
	public bool Contains (Ray ray){
		// Rejecting selected tabs here stops a repeat click on the current tab.
		return !isDisabled && !isSelected && show && bound.Contains (ray.origin);
	}
	
	public bool SetEvent (UITouch touch){
		// Only Began is handled; later phases are still claimed by returning true but do nothing.
		switch (touch.phase) {
		case TouchPhase.Began:
			if (view != null) view.Press(true);
			OnClicked();
			break;
		}
		return true;
	}

	#endregion
}
