using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns each frame's touches into rays of the UI camera. A touch that begins on a listener
/// belongs to it until it ends.
/// </summary>
public class UIManager : MonoBehaviour {

	public static UIManager current;

	public Camera uiCamera;

	Dictionary<int, UIEventListener> listeners = new Dictionary<int, UIEventListener>();
	float updateTime = -1f;

	void Awake (){
		current = this;
	}

	void Update (){
		updateTime = Time.time;

		for (int i=0; i<Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			UITouch uiTouch = new UITouch(touch.phase, GetRay(touch));
			UIEventListener listener;

			if (touch.phase == TouchPhase.Began) {
				listener = GetListener(uiTouch.ray);
				// A finger's entry stays after its touch ends, until its next touch begins, so
				// isTouchCaptured still holds in the frame of the end.
				if (listener != null && listener.SetEvent(uiTouch)) listeners[touch.fingerId] = listener;
				else listeners.Remove(touch.fingerId);
			} else if (listeners.TryGetValue(touch.fingerId, out listener)) {
				listener.SetEvent(uiTouch);
			}
		}
	}

	/// <summary>
	/// True when a touch of this frame belongs to a UI listener, whether or not the manager has
	/// run yet this frame, so map input can leave it alone.
	/// </summary>
	public bool isTouchCaptured {
		get {
			for (int i=0; i<Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began && updateTime != Time.time ? GetListener(GetRay(touch)) != null : listeners.ContainsKey(touch.fingerId)) return true;
			}
			return false;
		}
	}

	Ray GetRay (Touch touch){
		return uiCamera.ScreenPointToRay(touch.position);
	}

	/// <summary>
	/// The enabled listener of highest order that contains the ray; each listener's Contains
	/// also checks that it is shown.
	/// </summary>
	UIEventListener GetListener (Ray ray){
		UIEventListener best = null;

		foreach (UIElement element in FindObjectsOfType(typeof(UIElement))) {
			UIEventListener listener = element as UIEventListener;
			if (listener != null && element.enabled && listener.Contains(ray) && (best == null || listener.order > best.order)) best = listener;
		}
		return best;
	}
}
