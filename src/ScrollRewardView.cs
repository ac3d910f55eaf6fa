/*
 * Write-only properties that push a scroll's name and icon into its label and icon view.
 */
using UnityEngine;

public class ScrollRewardView : UIContainer
{
	public UIText titleLabel;
	public UIView iconView;
	
	public string title {
		set {
			titleLabel.text = value;
		}
	}
	
	public Texture icon {
		set {
			iconView.texture = value;
		}
	}
}
