/*
 * Sets up one battle layout. Init shows it and places a random number of obstacles, each a
 * different prefab at a different point, parented to this object. In the editor, selecting it
 * snaps each point to the world grid and draws it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleSetting : AObject {
	public int maxObstacles = 2;
	public Obstacle[] obstacles;
	public Transform[] points;

	private World worldReference;
	protected World world {
		get {
			if (worldReference == null) {
				worldReference = World.Find ();
			}
			
			return worldReference;
		}
	}



	public virtual void Init() {
		show = true;
				
		//create obstacles
		if ( maxObstacles > 0 ) {
			// Int Random.Range excludes the max, so with maxObstacles 2 the count is 0, 1 or 2. It
			// must not exceed the number of obstacles or points, since each pick is removed from
			// its list.
			var count = Random.Range(0, maxObstacles + 1);
			if ( count > 0 ) {
				var obstaclesSource = new List<Obstacle>( obstacles );
				var pointsSource = new List<Transform>( points );
				
				for (int i = 0; i < count; i++) {
					var obstacle = obstaclesSource [Random.Range (0, obstaclesSource.Count)];
					obstaclesSource.Remove (obstacle);
					var point = pointsSource [Random.Range (0, pointsSource.Count)];
					pointsSource.Remove (point);
					
					obstacle.Instantiate (point.position, point.rotation, goTransform);
				}
			}
		}
	}

	void OnDrawGizmosSelected() {
		if (world != null) {
			for (var i = 0; i < points.Length; i++) {
				if ( points[i] != null ) {
					// Converting to a grid location and back moves the point's transform onto its
					// cell while editing.
					points[i].position = world.GetPosition( world.GetLocationInWorld( points[i].position ) );
					Gizmos.color = Color.yellow;
					Gizmos.DrawSphere( points[i].position, 0.25f );
				}
			}
		}
	}
}
