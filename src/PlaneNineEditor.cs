using UnityEngine;

/// <summary>
/// The size of a nine-sliced plane, such as a dialog frame.
/// </summary>
public class PlaneNineEditor : MonoBehaviour {

	public Vector2 size;
}
