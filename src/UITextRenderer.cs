using UnityEngine;

/// <summary>
/// Measures a label: the length of its current text times the width of one character. The label
/// is the one given, or the one on this object.
/// </summary>
public class UITextRenderer : MonoBehaviour {

	public UIText label;
	public float characterWidth = 16f;

	public float textWidth {
		get {
			UIText text = label != null ? label : GetComponent<UIText>();
			return text.text == null ? 0f : text.text.Length * characterWidth;
		}
	}
}
