using UnityEngine;

/// <summary>
/// Showing or hiding a container does the same to the elements below it: the nearest element on
/// each path down, so an element nested in another is left to that one.
/// </summary>
public class UIContainer : UIElement {

	public override bool show {
		get { return base.show; }
		set {
			base.show = value;
			ShowChildren(uiTransform, value);
		}
	}

	static void ShowChildren (Transform parent, bool value){
		for (int i=0; i<parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			UIElement element = child.GetComponent<UIElement>();
			if (element != null) element.show = value;
			else ShowChildren(child, value);
		}
	}
}
