using UnityEngine;

/// <summary>
/// A visual effect prefab: a spawned copy removes itself after lifetime seconds.
/// </summary>
public class Effect : AObject {
	public float lifetime = 1f;

	public Effect Instantiate( Vector3 position, Quaternion rotation ) {
		var effect = Instantiate<Effect>( position, rotation );
		effect.Invoke( "Remove", lifetime );
		return effect;
	}

	void Remove() {
		Destroy( gameObject );
	}
}
