/*
 * Difficulty chooser: each button's position in the buttons list is reported through
 * onDifficultySelected, so the third button sends 2; cancel closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultyDialog : Dialog 
{
	public UIButton cancelButton;
	public List<UIButton> buttons;

	public event System.Action<DifficultyDialog, int> onDifficultySelected;

	void Start ()
	{			
		cancelButton.onClicked += delegate(UIButton a) {
			Close();
		};
		
		for (int i = 0; i < buttons.Count; i++) {
			buttons[i].onClicked += OnButtonClicked;
		}
	}

	void OnButtonClicked(UIButton button)
	{
		if (onDifficultySelected != null)
			onDifficultySelected(this, buttons.IndexOf(button));
	}
}
