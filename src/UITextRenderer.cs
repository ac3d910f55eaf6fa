using UnityEngine;

/// <summary>
/// Measures a label: the length of its current text times the width of one character.
/// </summary>
public class UITextRenderer : MonoBehaviour {

	public UIText label;
	public float characterWidth = 16f;

	public float textWidth {
		get {
			return label.text == null ? 0f : label.text.Length * characterWidth;
		}
	}
}
