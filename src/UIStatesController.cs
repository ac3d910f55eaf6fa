using UnityEngine;

/// <summary>
/// Shows one of the controllers on its child objects at a time.
/// </summary>
public class UIStatesController : UIController {

	/// <summary>
	/// Shows the child controller whose object has that name and hides the others first; a name
	/// no child has, such as "None", hides them all. The shown one then gets ViewDidAppear.
	/// </summary>
	public void Show (string name){
		UIController shown = null;

		for (int i=0; i<transform.childCount; i++) {
			UIController controller = transform.GetChild(i).GetComponent<UIController>();
			if (controller == null) continue;
			if (controller.name == name) shown = controller;
			else controller.show = false;
		}

		if (shown != null) {
			shown.show = true;
			shown.ViewDidAppear();
		}
	}
}
