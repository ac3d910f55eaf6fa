using UnityEngine;

/// <summary>
/// A controller over plain scene objects: showing it activates them, hiding it deactivates them.
/// </summary>
public class UIGameObjectController : UIController {

	public GameObject[] objects = new GameObject[0];

	public override bool show {
		get { return base.show; }
		set {
			base.show = value;
			foreach (GameObject o in objects) o.SetActiveRecursively(value);
		}
	}
}
