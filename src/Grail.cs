/*
 * Places the grail at one of a set of candidate points and keeps that choice per player in
 * PlayerPrefs, so it stays put across sessions. It then renders the surrounding blocks once. Spawn
 * puts the model into the world, acting on it raises onGrailTaken, and Dig tells whether a point
 * lies in the grail's grid cell.
 */
using UnityEngine;

public class Grail : InteractiveElement {
	const string POINT_TAG = "GrailPoint";

	public Transform[] points;
	
	public Camera cameraRenderer;
	
	public GameObject modelPrefab;

	public event System.Action<Grail> onGrailTaken;



	string LOCATION {
		get { return string.Format ("player.{0}.grail.location", Player.id); }
	}
	
	string SPAWNED {
		get { return string.Format ("player.{0}.grail.spawned", Player.id); }
	}

	public bool spawned {
		get { return PlayerPrefs.GetInt (SPAWNED, 0) > 0; }
		set { PlayerPrefs.SetInt (SPAWNED, (value) ? 1 : 0); }
	}



	void Start () {
		// With no points assigned, every object tagged GrailPoint is used.
		if (points.Length == 0) {
			var objects = GameObject.FindGameObjectsWithTag(POINT_TAG);
			points = new Transform[objects.Length];
			for (var i = 0; i < points.Length; i++) {
				points[i] = objects[i].transform;
			}
		}

		var destination = this.position;
		if (PlayerPrefs.HasKey (LOCATION)) {
			var value = PlayerPrefs.GetInt(LOCATION);
			// The stored value is an index into points, so it depends on their order.
			destination = points[value].position;
		}
		else {
			var value = Random.Range(0, points.Length);
			destination = points[value].position;
			
			PlayerPrefs.SetInt(LOCATION, value);
		}

		this.position = world.GetPosition(destination);

		//render city
		var builder = WorldBuilder.Find();
		builder.RenderBlock(this.position, 4, true);
		cameraRenderer.Render();
	}



	public void Spawn() {
		//create grail model
		Instantiate (modelPrefab, position, rotation);

		InitInWorld();
		SetObstacle (true);

		spawned = true;
	}
	
	
	
	public override void Act( Player player ) {
		if (onGrailTaken != null)
			onGrailTaken( this );
	}
	
	
	
	public bool Dig( Vector3 point ) {
		// Compares grid cells, so any point within the grail's cell counts as a hit.
		return world.GetLocationInWorld (position).Equals (world.GetLocationInWorld (point));
	}
}
