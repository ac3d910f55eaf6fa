using UnityEngine;

/// <summary>
/// A label: a line of text shown in a color.
/// </summary>
public class UIText : UIElement {

	public string text = string.Empty;
	public Color color = Color.white;
}
