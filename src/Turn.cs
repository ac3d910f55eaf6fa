/*
 * Shared turn handed from unit to unit; Init keeps the owner and that unit's turn field pointing
 * at each other, and Finish notifies subscribers.
 */
using UnityEngine;

[System.Serializable]
public class Turn {
	
	public int session;
	public Unit owner;

	public event System.Action<Turn> onFinished;


	public void Init( Unit unit ) {
		if ( owner != null )
			owner.turn = null;
		
		owner = unit;
		
		if ( owner != null )
			owner.turn = this;
	}
	
	
	
	public void ReleaseUnit() {
		if ( owner != null )
			owner.turn = null;
	}
	
	
	
	public void Finish() {
		if (onFinished != null) onFinished (this);
	}
}
