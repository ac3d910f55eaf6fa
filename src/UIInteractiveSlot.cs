/*
 * Sortable slot that keeps a target location apart from its drawn position and glides toward it
 * each frame, so Switch swaps two slots' targets and both animate into each other's place. Hit
 * tests use the target rectangle, and touching shrinks the slot.
 */
using UnityEngine;

public class UIInteractiveSlot : UIContainer {

	const float DEFAULT_SCALE = 1f;
	const float TOUCH_SCALE = 0.8f;

	public Vector2 size;
	public Vector3 location;
	public float animationSpeed;

	public bool modifiable {get; protected set;}

	Rect bound {
		get { 
			Vector3 p = location;
			// Centered on the target location rather than the drawn position, so a slot that is
			// still moving is hit where it will end up.
			return new Rect(p.x - size.x / 2f, p.y - size.y / 2f, size.x, size.y); }
	}

	void Start (){
		location = position;
	}
	
	public bool Contains (Ray ray){
		return bound.Contains(ray.origin);
	}

	public void OnTouch (bool value){
		scale = Vector3.one * (value ? TOUCH_SCALE : DEFAULT_SCALE);
	}

	public void Switch (UIInteractiveSlot slot){
		var temp = location;
		location = slot.location;
		slot.location = temp;
	}

	void Update(){
		if (show && location != position) {
			// Time is distance over speed, so deltaTime / time is this frame's share: 100 units at
			// speed 500 takes 0.2 s, and a 0.02 s frame covers 10% of the gap.
			var time = Vector3.Distance(position, location) /animationSpeed;
			position = Vector3.Lerp(position, location, Time.deltaTime / time);
		}
	}

	void OnDrawGizmos(){
		if (show) {
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(position, new Vector3(size.x, size.y, 0f));
		}
	}
}
