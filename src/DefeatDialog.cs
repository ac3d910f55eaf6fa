/*
 * Defeat notice whose only action, the done button, closes the dialog.
 */
using UnityEngine;

public class DefeatDialog : Dialog
{
	public UIButton doneButton;
	
	void Start()
	{
		doneButton.onClicked += delegate(UIButton button) {
			Close();
		};
	}
}
