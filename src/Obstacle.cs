using UnityEngine;

/// <summary>
/// A rock or tree a battle setting puts on the field: its cell is closed to the stacks.
/// </summary>
public class Obstacle : AObject {
	public Obstacle Instantiate( Vector3 position, Quaternion rotation, Transform parent ) {
		var obstacle = Instantiate<Obstacle>( position, rotation );
		obstacle.goTransform.parent = parent;
		World.Find().SetObstacle( position );
		return obstacle;
	}
}
