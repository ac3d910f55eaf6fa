/*
 * Button skin with a normal indicator, a pressed element and a type indicator that shows a default
 * look for a null icon (state 0) or the given texture (state 1). Setting used switches the normal
 * indicator to state 1 and dims the default view to 30% alpha; pressing enlarges element.
 */
using UnityEngine;

public class UIMagicButtonView : UIButtonView
{

	public UIIndicator normal;
	public UIElement pressed;
	public UIIndicator type;
	public UIView iconView;
	public UIView defaultView;
	public UIElement element;
	public float pressedScale = 1.16f;

	public Texture icon {
		set {
			if (value == null) {
				type.SetState(0);
			}else{
				iconView.texture = value;
				type.SetState(1);
			}
		}
	}

	public bool used {
		set {
			normal.SetState( value ? 1 :0 );
			defaultView.alpha = value ? 0.3f : 1f;
		}
	}

	bool isVisible = false;

	public override void Show (bool value){
		isVisible = value;
		normal.show = isVisible;
		pressed.show = false;
		type.show = isVisible;
		element.scale = Vector3.one;
	}

	public override void Press (bool value){
		// The stored visibility gates both elements, so pressing a hidden button reveals nothing.
		normal.show = isVisible && !value;
		pressed.show = isVisible && value;

		element.scale = Vector3.one * (value ? pressedScale : 1f);
	}



	public void SetBlock (bool value){

	}
}
