using UnityEngine;

/// <summary>
/// The look of a button; each kind of view overrides what it shows.
/// </summary>
public class UIButtonView : MonoBehaviour {

	public virtual void Show (bool value){
	}

	public virtual void Press (bool value){
	}

	public virtual void Disable (bool value){
	}

	public virtual void Select (bool value){
	}
}
