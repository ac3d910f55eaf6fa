/*
 * Confirmation dialog whose OK button raises onConfirmed and whose cancel button closes it; Show
 * fills both labels and widens the frame to fit the header.
 */
using UnityEngine;
using System;

public class ConfirmDialog : Dialog 
{
	public UIButton okButton;
	public UIButton cancelButton;
	
	public UIText textLabel;
	public UIText headerLabel;
	
	public UITextRenderer headerRenderer;
	public PlaneNineEditor planeNineEditor;
	
	public float minWidth;
	public float border;
	
	public event Action<ConfirmDialog> onConfirmed;
	
	void Start ()
	{
		okButton.onClicked += delegate(UIButton a) {
			Confirm();
		};
		cancelButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	public void Show(string header, string text)
	{
		headerLabel.text = header;
		textLabel.text = text;
		
		var size = planeNineEditor.size;
		// Width is the header text width plus border, never below minWidth; e.g. 200 + 40 with a
		// minWidth of 300 gives 300.
		size.x = Mathf.Max(minWidth, headerRenderer.textWidth + border);
		
		planeNineEditor.size = size;
		
		Show();
	}
	
	public void Confirm()
	{
		if (onConfirmed != null)
			onConfirmed(this);
	}
}
