using UnityEngine;

/// <summary>
/// The map camera: a drag pans it over the x/z plane, and it follows the target while the target
/// moves. sensitivityRate (0..1, kept in prefs) picks the pan speed within sensitivityRange.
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
	public Transform target;
	/// <summary>
	/// Where the camera stands from the target it follows.
	/// </summary>
	public Vector3 offset = new Vector3(0, 10, -6);
	public float followSpeed = 5;
	/// <summary>
	/// World units panned per screen pixel at a sensitivity of 1.
	/// </summary>
	public float panRate = 0.02f;

	Vector3 targetPosition;
	Vector2 touchPosition;
	bool following;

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
		PlayerPrefs.SetFloat(SENSITIVITY, Mathf.Clamp01(value));
	}

	void LateUpdate()
	{
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			bool captured = UIManager.current != null && UIManager.current.isTouchCaptured;
			if (touch.phase == TouchPhase.Moved && !captured) {
				Vector2 delta = (touch.position - touchPosition) * panRate * sensitivity;
				position -= new Vector3(delta.x, 0, delta.y);
				following = false;
			}
			touchPosition = touch.position;
		}
		if (target != null && target.position != targetPosition) {
			targetPosition = target.position;
			following = true;
		}
		if (following) position = Vector3.Lerp(position, targetPosition + offset, Mathf.Clamp01(followSpeed * Time.deltaTime));
	}

	/// <summary>
	/// Puts the camera over point at once, e.g. when the hero is placed.
	/// </summary>
	public void Focus(Vector3 point)
	{
		targetPosition = point;
		position = point + offset;
	}
}
