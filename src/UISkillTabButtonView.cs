/*
 * Tab skin with a title, level and icon that swaps a normal element for a selected one. Selection
 * and visibility are stored apart, so a Select while hidden takes effect on the next Show; the
 * labels and icon follow visibility alone.
 */
using UnityEngine;

public class UISkillTabButtonView : UIButtonView {

	public UIElement normal;
	public UIElement selected;
	public UIText titleLabel;
	public UIText levelLabel;
	public UIView iconView;

	public string title {
		set { titleLabel.text = value; }
	}

	public string level {
		set { levelLabel.text = value; }
	}

	public Texture icon {
		set { iconView.texture = value; }
	}
	
	bool isSelected = false;
	bool isVisible = false;

	public override void Show (bool value){
		isVisible = value;
		normal.show = isVisible && !isSelected;
		selected.show = isVisible && isSelected;
		titleLabel.show = isVisible;
		levelLabel.show = isVisible;
		iconView.show = isVisible;
	}
	
	public override void Select (bool value){
		isSelected = value;
		normal.show = isVisible && !isSelected;
		selected.show = isVisible && isSelected;
	}
	
}
