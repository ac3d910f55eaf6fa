/*
 * Button skin with an icon and text that swaps its normal element for a disable element while
 * disabled, and enlarges a scale element while pressed. Show and Disable both rebuild visibility
 * from the two stored flags, so either call order gives a consistent result.
 */
using UnityEngine;

public class UISkillButtonView : UIButtonView
{
	public UIView iconView;
	public UIText textLabel;
	public UIElement normal;
	public UIElement disable;
	public UIElement scaleElement;
	
	public float pressedScale = 1.16f;

	public string text {
		set { textLabel.text = value; }
	}

	public Texture icon {
		set { iconView.texture = value; }
	}

	bool isVisible = false;
	bool isDisabled = false;

	public override void Show (bool value){
		isVisible = value;
		normal.show = isVisible && !isDisabled;
		disable.show = isVisible && isDisabled;
		scaleElement.scale = Vector3.one;
	}

	public override void Press (bool value){
		scaleElement.scale = (value ? Vector3.one * pressedScale : Vector3.one);
	}

	public override void Disable (bool value){
		isDisabled = value;
		normal.show = isVisible && !isDisabled;
		disable.show = isVisible && isDisabled;
	}
}
