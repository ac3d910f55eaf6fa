/*
 * Base class for dialogs: Show switches the root UIStatesController to this controller's name and
 * raises onShowed, while Close only raises onClosed.
 */
using UnityEngine;
using System;

public class Dialog : UIController
{
	private bool isFocused;
	
	public event Action<Dialog> onShowed;
	public event Action<Dialog> onClosed;
	
	protected void OnShowed()
	{		
		if (onShowed != null)
			onShowed(this);
	}
	
	public virtual void Show()
	{
		var controller = rootController as UIStatesController;
		
		controller.Show(name);
		
		OnShowed();
	}
	
	public virtual void Close()
	{			
		if (onClosed != null)
			onClosed(this);
	}	
	
	void Update()
	{
		// Escape must be pressed and released while the dialog is shown before Close runs.
		if (show) {
			if (Input.GetKeyDown(KeyCode.Escape))
				isFocused = true;
			
			if (isFocused && Input.GetKeyUp(KeyCode.Escape)) {
				isFocused = false;
				
				Close();
			}
		}
	}
}
