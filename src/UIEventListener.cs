using UnityEngine;

/// <summary>
/// A piece that takes touches. UIManager gives a touch to the listener of highest order that
/// contains its ray, and every later phase of that touch to the same listener.
/// </summary>
public interface UIEventListener {

	int order { get; }

	bool Contains (Ray ray);

	/// <summary>
	/// False on Began declines the touch.
	/// </summary>
	bool SetEvent (UITouch touch);
}
