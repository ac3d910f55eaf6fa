/*
 * Confirmation for dismissing a creature: Show writes its name into the prompt, confirm raises
 * onConfirmClicked, and cancel closes.
 */
using UnityEngine;
using System;

public class CreatureDismissDialog : Dialog 
{
	private const string TEXT_FORMAT = "Are you really want to dismiss '{0}'";
	
	public UIButton confirmButton;
	public UIButton cancelButton;
	public UIText textLabel;
	
	public event Action<CreatureDismissDialog> onConfirmClicked;
	
	void Start ()
	{
		cancelButton.onClicked += delegate(UIButton a) {
			Close();
		};
		
		confirmButton.onClicked += delegate(UIButton a) {
			Confirm();
		};
	}
	
	public void Show(Creature creature)
	{
		textLabel.text = string.Format(TEXT_FORMAT, creature.name);
		
		// Shows the view directly instead of switching the root states controller, and raises no
		// onShowed event.
		view.show = true;
	}
	
	public void Hide()
	{
		view.show = false;
	}
	
	void Confirm()
	{
		if (onConfirmClicked != null)
			onConfirmClicked(this);	
	}
}
