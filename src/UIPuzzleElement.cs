/*
 * Puzzle piece whose write-only visible flag switches its mesh renderer on or off.
 */
using UnityEngine;

public class UIPuzzleElement : UIElement{

	public MeshRenderer meshRenderer;

	public bool visible {
		set { meshRenderer.enabled = value; }
	}
}
