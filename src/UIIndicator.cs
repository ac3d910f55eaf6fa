using UnityEngine;

/// <summary>
/// Shows only the state element of the current index, and only while the indicator is shown.
/// </summary>
public class UIIndicator : UIElement {

	public UIElement[] states = new UIElement[0];
	public int state;

	public override bool show {
		get { return base.show; }
		set {
			base.show = value;
			SetState(state);
		}
	}

	/// <summary>
	/// An index outside the states hides them all.
	/// </summary>
	public void SetState (int value){
		state = value;

		for (int i=0; i<states.Length; i++) {
			if (states[i] != null) states[i].show = show && i == state;
		}
	}
}
