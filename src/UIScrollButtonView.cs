/*
 * Button skin for a list entry with title, count and icon that hides those parts and shows a
 * disabled overlay while disabled. Show and Disable each store their own flag and then apply the
 * same visibility rule, so they can be called in either order. Press only scales element.
 */
using UnityEngine;

public class UIScrollButtonView : UIButtonView
{
	public UIText titleLabel;
	public UIText countLabel;
	public UIView iconView;
	public UIView backgroundView;
	public UIView disableVicew;

	public float pressedScale;
	public UIElement element;

	bool isDisable = false;
	bool isVisible = false;

	public string title {
		set { titleLabel.text = value; }
	}
	
	public int count {
		set { countLabel.text = value.ToString(); }
	}
	
	public Texture icon {
		set { iconView.texture = value; }
	}

	public override void Show (bool value){
		isVisible = value;
		titleLabel.show = isVisible && !isDisable;
		countLabel.show = isVisible && !isDisable;
		iconView.show = isVisible && !isDisable;
		backgroundView.show = isVisible && !isDisable;
		disableVicew.show = isVisible && isDisable;
		// The scale is reset only when showing; hiding keeps whatever scale was last set.
		if (value) element.scale = Vector3.one;
	}
	public override void Press (bool value){
		element.scale = Vector3.one *( value ? pressedScale : 1);
	}
	public override void Disable (bool value){
		// The stored visibility gates the result, so disabling a hidden button shows nothing until
		// Show runs.
		isDisable = value;
		titleLabel.show = isVisible && !isDisable;
		countLabel.show = isVisible && !isDisable;
		iconView.show = isVisible && !isDisable;
		backgroundView.show = isVisible && !isDisable;
		disableVicew.show = isVisible && isDisable;
	}
}
