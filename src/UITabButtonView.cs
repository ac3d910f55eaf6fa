/*
 * Tab skin that shows its extra elements with the tab and switches between normal and selected
 * elements. Selection is remembered while hidden and applied on the next Show.
 */
using UnityEngine;

public class UITabButtonView : UIButtonView {

	public UIElement normal;
	public UIElement selected;
	public UIElement[] elements;

	bool isSelected = false;
	bool isVisible = false;
	
	public override void Show (bool value){
		isVisible = value;
		
		for (int i=0; i<elements.Length; i++) {
			elements[i].show = value;
		}

		normal.show = isVisible && !isSelected;
		selected.show = isVisible && isSelected;
	}
	
	public override void Select (bool value){
		isSelected = value;
		normal.show = isVisible && !isSelected;
		selected.show = isVisible && isSelected;
	}
}
