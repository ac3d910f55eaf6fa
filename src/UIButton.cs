using UnityEngine;
using System;

/// <summary>
/// Pressed while a touch that began on it stays on it; clicked when that touch ends on it. A
/// hidden or disabled button takes no touch. Shown, disabled and pressed drive the view.
/// </summary>
public class UIButton : UIElement, UIEventListener {

	public UIButtonView view;
	public Vector2 size;

	public event Action<UIButton> onClicked;

	bool isDisabled = false;
	bool isPressed = false;

	public override bool show {
		get { return base.show; }
		set {
			base.show = value;
			if (view != null) view.Show(value);
		}
	}

	public bool disable {
		get { return isDisabled; }
		set {
			isDisabled = value;
			if (view != null) view.Disable(value);
		}
	}

	/// <summary>
	/// size, scaled with the button, centred on it in the UI plane (x, y).
	/// </summary>
	Rect bound {
		get {
			Vector3 p = position;
			Vector3 s = uiTransform.lossyScale;
			return new Rect(p.x - size.x * s.x / 2f, p.y - size.y * s.y / 2f, size.x * s.x, size.y * s.y);
		}
	}

	#region UIEventListener implementation
	public int order {
		get { return depth; }
	}

	public bool Contains (Ray ray){
		return !isDisabled && show && bound.Contains(ray.origin);
	}

	/// <summary>
	/// The view is released before the click, so a handler that disables the button keeps the
	/// disabled look.
	/// </summary>
	public bool SetEvent (UITouch touch){
		bool inside = Contains(touch.ray);
		bool pressed = inside && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;

		if (pressed != isPressed) {
			isPressed = pressed;
			if (view != null) view.Press(pressed);
		}

		if (inside && touch.phase == TouchPhase.Ended && onClicked != null) onClicked(this);
		return true;
	}
	#endregion
}
