using UnityEngine;

/// <summary>
/// A label. Nothing is drawn here: the host prints the text of every shown label.
/// </summary>
public class UIText : UIElement {

	public string text = string.Empty;
	public Color color = Color.white;
}
