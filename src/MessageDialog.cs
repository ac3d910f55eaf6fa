/*
 * Titled message dialog: Show fills the title and body labels and shows the dialog; done closes
 * it.
 */
using UnityEngine;

public class MessageDialog : Dialog 
{
	public UIButton doneButton;
	
	public UIText titleLabel;
	public UIText textLabel;
	
	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	public void Show(string title, string text)
	{
		titleLabel.text = title;
		textLabel.text = text;
		
		Show();
	}
}
