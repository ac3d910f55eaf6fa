/*
 * Wait picker: every Show resets the slider to 1 within a range of 1 to 7, and done reports the
 * chosen value through onWaitConfirmed; exit closes.
 */
using UnityEngine;
using System;

public class WaitDialog : Dialog 
{
	public UIButton doneButton;
	public UIButton exitButton;
	public UISlider timeSlider;
	
	public event Action<WaitDialog, int> onWaitConfirmed;
	
	void Start ()
	{
		doneButton.onClicked += delegate(UIButton a) {
			if (onWaitConfirmed != null)
				onWaitConfirmed(this, timeSlider.currentValue);
		};
		
		exitButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	public override void Show ()
	{
		timeSlider.minValue = 1;
		timeSlider.maxValue = 7;
		
		timeSlider.SetValue(1, false);
		
		base.Show ();
	}
}
