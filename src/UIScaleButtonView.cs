/*
 * Button skin that swaps a normal element for a pressed one and enlarges one element while
 * pressed. Show stores visibility so that Press never reveals parts of a hidden button, and it
 * always resets the scale.
 */
using UnityEngine;

public class UIScaleButtonView : UIButtonView
{
	public UIElement normal;
	public UIElement pressed;
	public UIElement[] elements;
	public UIElement scaleElement;
	public float pressedScale = 1.16f;

	bool isVisible = false;
	
	public override void Show (bool value){
		isVisible = value;
		normal.show = value;
		pressed.show = false;
		
		for (int i=0; i<elements.Length; i++) {
			elements[i].show = value;
		}

		scaleElement.scale = Vector3.one;
	}
	
	public override void Press (bool value){
		normal.show = isVisible && !value;
		pressed.show = isVisible && value;

		scaleElement.scale = value ? Vector3.one * pressedScale : Vector3.one;
	}
}
