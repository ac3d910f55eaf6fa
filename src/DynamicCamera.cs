using UnityEngine;

/// <summary>
/// The map camera: a drag pans it over the x/z plane. sensitivityRate (0..1, kept in prefs) picks
/// the pan speed within sensitivityRange.
/// </summary>
public class DynamicCamera : AObject
{
	[System.Serializable]
	public class Range
	{
		public float min = 0.5f;
		public float max = 2;
	}

	const string SENSITIVITY = "camera.sensitivity";

	public Range sensitivityRange = new Range();
	/// <summary>
	/// World units panned per screen pixel at a sensitivity of 1.
	/// </summary>
	public float panRate = 0.02f;

	Vector2 touchPosition;

	public float sensitivityRate {
		get { return PlayerPrefs.GetFloat(SENSITIVITY, 0.5f); }
	}

	public float sensitivity {
		get { return Mathf.Lerp(sensitivityRange.min, sensitivityRange.max, sensitivityRate); }
	}

	public Camera mapCamera {
		get { return GetComponent<Camera>(); }
	}

	public void SetSensitivity(float value)
	{
		PlayerPrefs.SetFloat(SENSITIVITY, value);
	}

	void LateUpdate()
	{
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		bool captured = UIManager.current != null && UIManager.current.isTouchCaptured;
		if (touch.phase == TouchPhase.Moved && !captured) {
			Vector2 delta = (touch.position - touchPosition) * panRate * sensitivity;
			position -= new Vector3(delta.x, 0, delta.y);
		}
		touchPosition = touch.position;
	}
}
