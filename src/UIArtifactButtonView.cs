using UnityEngine;

/// <summary>
/// An artifact's icon; a disabled button (no artifact there) shows the empty look instead.
/// </summary>
public class UIArtifactButtonView : UIButtonView {

	public UIView iconView;
	public UIElement empty;

	bool isVisible = false;
	bool isDisabled = false;

	public Texture icon {
		set { iconView.texture = value; }
	}

	public override void Show (bool value){
		isVisible = value;
		Refresh();
	}

	public override void Disable (bool value){
		isDisabled = value;
		Refresh();
	}

	void Refresh (){
		iconView.show = isVisible && !isDisabled;
		if (empty != null) empty.show = isVisible && isDisabled;
	}
}
