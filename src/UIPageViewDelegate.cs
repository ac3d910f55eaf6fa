using UnityEngine;

/// <summary>
/// The list behind a UIPageView: how many elements, and filling a button with one of them.
/// </summary>
public interface UIPageViewDelegate {

	int GetElementCount ();

	void SetElement (int index, UIElement element);
}
