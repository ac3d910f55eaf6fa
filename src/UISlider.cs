/*
 * Integer slider between minValue and maxValue. Touches are turned into a value, and SetValue
 * clamps it, sets a handle target along a track of the given length centered on the origin, writes
 * the label through an optional format and raises onValueUpdated. Update then glides the handle
 * toward that target at animationSpeed units per second. As a touch listener it takes touches
 * inside its size rectangle only while shown and not disabled.
 */
using UnityEngine;

public class UISlider : UIContainer, UIEventListener {

	public UIElement slider;
	public UIText label;
	public Vector2 size;
	public float length = 0f;
	public int minValue;
	public int maxValue;
	public UISliderFormat format;
	public bool dotFormat;
	public float animationSpeed = 1280f;

	public event System.Action<UISlider, int, bool> onValueUpdated;

	bool isDisabled = false;
	bool isFocused = false;

	// Starts outside any range, so the first SetValue always places the handle and writes the label.
	public int currentValue {get; private set;} = int.MinValue;

	Vector3 center;
	Rect rect;

	Rect bound {
		get { 
			Vector3 p = position;
			return new Rect(p.x - size.x / 2f, p.y - size.y / 2f, size.x, size.y); }
	}
	
	public bool disable {
		get { return isDisabled; }
		set { isDisabled = value; }
	}

	/// <summary>
	/// Local handle target set by SetValue; Update moves slider.localPosition toward it.
	/// </summary>
	Vector3 sliderPosition;

	void Update(){
		if (show && slider.localPosition != sliderPosition) {
			var time = Vector3.Distance(slider.localPosition, sliderPosition) /animationSpeed;
			slider.localPosition = Vector3.Lerp(slider.localPosition, sliderPosition, Time.deltaTime / time);
		}
	}

	void OnDrawGizmos(){
		if (show) {
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(position, new Vector3(size.x, size.y, 0f));
		}
	}

	public void SetValue (int value, bool animate = true){
		// When the clamped value equals the current one, nothing happens and no event is raised.
		if (currentValue != Mathf.Clamp(value, minValue, maxValue)) {
			currentValue = Mathf.Clamp(value, minValue, maxValue);
			var count = maxValue - minValue;
			var step = count > 0 ? length / count : 0f;
			
			var sliderValue = currentValue - minValue;
			// With length 200, min 0 and max 4 the step is 50, so value 3 sits at -100 + 150 = 50.
			sliderPosition = Vector3.left * length / 2f + Vector3.right * step * sliderValue;
			// Without animation the handle jumps to the target, so Update has nothing left to
			// move.
			if (!animate) slider.localPosition = sliderPosition;
			label.text = format != null ? format.GetFormatValue(currentValue) : currentValue.ToString();
			if (onValueUpdated != null) onValueUpdated(this, currentValue, animate);
		}
	}

	#region UIEventListener implementation
	public int order {
		get { return depth; }
	}
	
	public bool Contains (Ray ray){
		return !isDisabled && show && bound.Contains(ray.origin);
	}
	
	public bool SetEvent (UITouch touch){
		Vector3 p = Vector3.zero;
		switch (touch.phase) {
		case TouchPhase.Began:
			p = uiTransform.InverseTransformPoint(touch.ray.origin);
			// This reverses SetValue's placement: local x 50 with length 200 and a range of 4
			// gives round(150 / 50) + 0 = 3. A result outside the range is clamped by SetValue,
			// and Max(…, 1) avoids dividing by zero when min equals max.
			var valueBegan = Mathf.RoundToInt((p.x + (Vector3.right * length/2f).x) / (length/Mathf.Max(maxValue-minValue, 1))) + minValue;
			SetValue(valueBegan);
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			p = uiTransform.InverseTransformPoint(touch.ray.origin);
			var value = Mathf.RoundToInt((p.x + (Vector3.right * length/2f).x) / (length/Mathf.Max(maxValue-minValue, 1))) + minValue;
			SetValue(value);
			break;
		case TouchPhase.Canceled:
		// Release needs no handling, since the value is already set while dragging.
		case TouchPhase.Ended:
			break;
		}

		return true;
	}
	#endregion
}
