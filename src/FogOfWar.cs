using UnityEngine;
using System.Text;

/// <summary>
/// The cells the hero has seen, one flag a world cell, kept per player. The object itself stands
/// where the hero last looked around.
/// </summary>
public class FogOfWar : AObject
{
	public float radius = 3;

	bool[] seen;
	World world;

	static string MAP { get { return string.Format("player.{0}.fog", Player.id); } }

	static FogOfWar fogReference;

	public static FogOfWar Find()
	{
		if (fogReference == null) fogReference = (FogOfWar) FindObjectOfType(typeof(FogOfWar));
		return fogReference;
	}

	public int cols { get { Load(); return world.cols; } }
	public int rows { get { Load(); return world.rows; } }

	public bool[] map {
		get {
			Load();
			return seen;
		}
	}

	void Load()
	{
		if (seen != null) return;
		world = World.Find();
		seen = new bool[world.cols * world.rows];
		string value = PlayerPrefs.GetString(MAP, string.Empty);
		for (int i = 0; i < seen.Length && i < value.Length; i++) seen[i] = value[i] == '1';
	}

	public bool IsVisible(Vector3 point)
	{
		Load();
		World.Location location = world.GetLocationInWorld(point);
		return location.Contains(world.cols, world.rows) && seen[location.GetIndex(world.cols)];
	}

	/// <summary>
	/// Opens the cells within radius of point and saves the map.
	/// </summary>
	public void Reveal(Vector3 point)
	{
		Load();
		position = world.GetPosition(point);
		World.Location centre = world.GetLocationInWorld(point);
		int r = Mathf.CeilToInt(radius);
		for (int x = centre.x - r; x <= centre.x + r; x++) {
			for (int z = centre.z - r; z <= centre.z + r; z++) {
				World.Location location = new World.Location(x, z);
				if (location.Contains(world.cols, world.rows) && (x - centre.x) * (x - centre.x) + (z - centre.z) * (z - centre.z) <= radius * radius) {
					seen[location.GetIndex(world.cols)] = true;
				}
			}
		}
		StringBuilder value = new StringBuilder(seen.Length);
		foreach (bool cell in seen) value.Append(cell ? '1' : '0');
		PlayerPrefs.SetString(MAP, value.ToString());
	}
}
