/*
 * Settings dialog for sensitivity and sound: Show maps a sensitivity from 0 to 1 onto an integer
 * slider with tenth steps between the given bounds, and slider changes are reported back through
 * events.
 */
using UnityEngine;
using System;

public class SettingsDialog : Dialog
{
	public UISlider sensitivitySlider;
	public UISlider soundSlider;
	public UIButton quitButton;
	public UIButton closeButton;
	
	private float minValue;
	private float maxValue;
	
	public event Action<SettingsDialog, float> onSensitivityUpdated;
	public event Action<SettingsDialog, int> onSoundUpdated; 
	
	public event Action<SettingsDialog> onExitButtonClicked;
	
	void Start ()
	{		
		closeButton.onClicked += delegate(UIButton a) {
			Close();
		};
		
		quitButton.onClicked += delegate(UIButton a) {
			if (onExitButtonClicked != null)
				onExitButtonClicked(this);
		};
		
		// Converts back to the 0 to 1 range: with bounds 0.5 and 2, slider value 15 gives (1.5 -
		// 0.5) / 1.5, about 0.67.
		sensitivitySlider.onValueUpdated += delegate(UISlider slider, int value, bool animated) {
			if (onSensitivityUpdated != null)
				onSensitivityUpdated(this, (value / 10.0f - minValue) / (maxValue - minValue));
		};
		
		soundSlider.onValueUpdated += delegate(UISlider slider, int value, bool animated) {
			if (onSoundUpdated != null)
				onSoundUpdated(this, value);
		};
	}
	
	public void Show(float minValue, float maxValue, float sensitivity, int sound = 2)
	{
		// Kept for the slider callback, which needs them to normalise values.
		this.minValue = minValue;
		this.maxValue = maxValue;
		
		sensitivitySlider.minValue = (int)(minValue * 10);
		sensitivitySlider.maxValue = (int)(maxValue * 10);
		
		// Lerps between the scaled bounds; e.g. 5 and 20 with sensitivity 0.5 give 12.5, which
		// rounds to 12.
		sensitivitySlider.SetValue(
			Mathf.RoundToInt(Mathf.Lerp((int)(minValue * 10), (int)(maxValue * 10), sensitivity)),
			false);
		
		soundSlider.SetValue(sound, false);
		
		Show();
	}
}
