using UnityEngine;

/// <summary>
/// One cell of the battlefield and the unit standing on it.
/// </summary>
public class BattleFieldBlock {
	public readonly World world;
	public readonly World.Location location;
	public Unit unit;

	public BattleFieldBlock( World world, World.Location location ) {
		this.world = world;
		this.location = location;
	}

	public Vector3 position {
		get { return world.GetPosition( location ); }
	}

	/// <summary>
	/// No unit on it and no obstacle.
	/// </summary>
	public bool free {
		get { return unit == null && world.GetWeight( location ) != World.OBSTACLE; }
	}
}
