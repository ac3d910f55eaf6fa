/*
 * Touch area over a row of slots where a tap reports a slot and dragging a modifiable slot
 * reorders the row. A touch begin picks the first slot under the ray. Each move over another slot
 * swaps their locations and list places and reports both indexes. Releasing over the same slot
 * with no swap reports a click. The held slot shrinks until release.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISortBar : UIContainer, UIEventListener {

	public List<UIInteractiveSlot> slots;
	public Vector2 size;

	public event System.Action<UISortBar, UIInteractiveSlot> onElementTouch;
	public event System.Action<UISortBar, int> onElementClicked;
	public event System.Action<UISortBar, int, int> onElementReplaced;


	Rect bound {
		get { 
			Vector3 p = position;
			return new Rect(p.x - size.x / 2f, p.y - size.y / 2f, size.x, size.y); }
	}

	bool isModified = false;
	UIInteractiveSlot selectedSlot;

	#region UIEventListener implementation
	public int order {
		get { return depth; }
	}

	public bool Contains (Ray ray){
		return show && bound.Contains(ray.origin);
	}
	
	public bool SetEvent (UITouch touch){
		switch (touch.phase) {
		case TouchPhase.Began:
			selectedSlot = null;
			for (int i=0; i<slots.Count; i++) {
				if (slots[i].Contains(touch.ray)) {
					selectedSlot = slots[i];
					break;
				}
			}

			if (selectedSlot != null) {
				if (onElementTouch != null) onElementTouch(this, selectedSlot);
				selectedSlot.OnTouch(true);
				// Reset for each touch, so a click is reported only when this touch made no swap.
				isModified = false;
			}
			break;
		case TouchPhase.Moved:
			if (selectedSlot != null && selectedSlot.modifiable) {
				for (int i=0; i<slots.Count; i++) {
					var slot = slots[i];
					if (slot.Contains(touch.ray) && slot != selectedSlot) {
						selectedSlot.Switch(slot);
						isModified = true;
						var selectedSlotIndex = slots.IndexOf(selectedSlot);
						// Keeps list order in step with the swapped locations, so indexes reported
						// later match the new layout.
						slots[i] = selectedSlot;
						slots[selectedSlotIndex] = slot;
						if (onElementReplaced != null) onElementReplaced(this, selectedSlotIndex, i);
						break;
					}
				}
			}
			break;
		// Cancel is treated like release, so a cancelled touch over the held slot still counts as
		// a click.
		case TouchPhase.Canceled:
		case TouchPhase.Ended:
			if (selectedSlot != null) {
				if (!isModified) {
					for (int i=0; i<slots.Count; i++) {
						// Ending off the selected slot reports no click, but the slot is still
						// restored to full size.
						if (slots[i].Contains(touch.ray) && slots[i] == selectedSlot) {
							if (onElementClicked != null) onElementClicked(this, i);
							break;
						}
					}
				}
				selectedSlot.OnTouch(false);
			}
			break;
		}
		return true;
	}
	#endregion

	void OnDrawGizmos(){
		if (show) {
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(position, new Vector3(size.x, size.y, 0f));
		}
	}
}
