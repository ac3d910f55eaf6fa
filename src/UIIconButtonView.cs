/*
 * Button skin that keeps one element per state (normal, pressed, disabled) plus an icon; Show,
 * Press and Disable all go through SetState, which shows only the element for the current state
 * and only while the stored visible flag is set.
 */
using UnityEngine;

public class UIIconButtonView : UIButtonView
{
	public enum State {Normal, Pressed, Disabled};
	private const int STATES = 3;

	public UIView icon;
	public UIElement[] states = new UIElement[STATES];

	private bool visible;

	public State state = State.Normal;

	public override void Show (bool value){
		visible = value;
		
		if (value) SetState(state);
		else {
			foreach (var element in states) {
				if (element != null) element.show = false;
			}
			icon.show = false;
		}
	}

	public override void Press (bool value){
		SetState(value ? State.Pressed : State.Normal);
	}
	
	public override void Disable (bool value){
		SetState(value ? State.Disabled : State.Normal);
	}

	public void SetState (State value){
		state = value;

		for (int i=0; i<states.Length; i++){
			// Null slots are skipped; with state Pressed only states[1] can show, and when hidden
			// every slot stays off.
			if (states[i] != null) states[i].show = visible && i == (int) state;
		}

		icon.show = visible;
	}
}
