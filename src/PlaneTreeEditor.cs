using UnityEngine;

/// <summary>
/// The size of a three-sliced plane, such as the status bar border.
/// </summary>
public class PlaneTreeEditor : MonoBehaviour {

	public Vector2 size;
}
