using UnityEngine;

/// <summary>
/// A picture: a texture and its opacity.
/// </summary>
public class UIView : UIElement {

	public Texture texture;
	public float alpha = 1f;
}
