/*
 * Layer holding child layers, at most one of them visible at a time. Showing the screen shows the
 * remembered layerIndex again, and hiding it hides every layer. SetLayer picks a layer by index or
 * by element.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScreen : UILayer {

	public List<UIElement> layers;
	public int layerIndex;

	public override bool show {
		get { return base.show; }
		set { 
			base.show = value;
			SetVisible(value);
		}
	}

	public void SetLayer (int layerIndex){
		for (int i=0; i<layers.Count; i++) {
			// An index that matches no layer, such as -1 from IndexOf on an unknown element, hides
			// every layer and is still stored.
			if (layers[i] != null) layers[i].show = show && i == layerIndex;
		}
		this.layerIndex = layerIndex;
	}

	public void SetLayer (UIElement element){
		SetLayer(layers.IndexOf(element));
	}

	protected virtual void SetVisible (bool value){
		if (value) {
			SetLayer(layerIndex);
		}else{
			Hide();
		}
	}

	protected virtual void Hide (){
		for (int i=0; i<layers.Count; i++) {
			if (layers[i] != null) layers[i].show = false;
		}
	}

	[ContextMenu("Show layer")]
	void ShowLayer (){
		SetLayer (layerIndex);
	}
}
