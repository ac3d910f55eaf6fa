/*
 * Container that holds its puzzle pieces, which are gathered from its children by an editor
 * context-menu command.
 */
using UnityEngine;

public class UIPuzzle : UIContainer {

	public UIPuzzleElement[] elements;

	[ContextMenu("Get Element")]
	void GetElements (){
		elements = GetComponentsInChildren<UIPuzzleElement>();
	}

}
