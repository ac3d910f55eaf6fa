using UnityEngine;

/// <summary>
/// One phase of a touch, as a ray of the UI camera.
/// </summary>
public class UITouch {

	public TouchPhase phase;
	public Ray ray;

	public UITouch (TouchPhase phase, Ray ray){
		this.phase = phase;
		this.ray = ray;
	}
}
