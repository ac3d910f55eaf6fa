using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A grid of cols x rows cells on the x/z plane, cell (x, z) centred at world (x, 0, z). Each cell
/// has a weight (0 is an obstacle), land or sea, and the element registered on it.
/// </summary>
public class World : AObject
{
	public const int OBSTACLE = 0;

	public int cols = 32;
	public int rows = 32;
	/// <summary>
	/// Filled by the scene: row z of map, char x: '~' sea, '#' obstacle, '1'..'9' land weight,
	/// anything else land of weight 1. Cells beyond the strings are land.
	/// </summary>
	public string[] map = new string[0];

	int[] weights;
	bool[] sea;
	AObject[] elements;
	Dictionary<AObject, List<int>> elementCells = new Dictionary<AObject, List<int>>();

	public struct Location
	{
		public int x, z;

		public Location(int x, int z)
		{
			this.x = x;
			this.z = z;
		}

		/// <summary>
		/// Reads "x,z" as written by Pack; anything else gives (0, 0).
		/// </summary>
		public static Location Parse(string value)
		{
			string[] parts = (value ?? string.Empty).Split(',');
			int x, z;
			if (parts.Length == 2 && int.TryParse(parts[0], out x) && int.TryParse(parts[1], out z)) return new Location(x, z);
			return new Location();
		}

		public string Pack()
		{
			return x + "," + z;
		}

		public bool Contains(int cols, int rows)
		{
			return x >= 0 && z >= 0 && x < cols && z < rows;
		}

		public int GetIndex(int cols)
		{
			return z * cols + x;
		}
	}

	static World worldReference;

	public static World Find()
	{
		if (worldReference == null) worldReference = (World) FindObjectOfType(typeof(World));
		return worldReference;
	}

	public WorldTime worldTime {
		get { return WorldTime.Find(); }
	}

	/// <summary>
	/// Reads map into the cells; runs once, on the first cell access.
	/// </summary>
	public void Build()
	{
		if (weights != null) return;
		int count = cols * rows;
		weights = new int[count];
		sea = new bool[count];
		elements = new AObject[count];
		for (int i = 0; i < count; i++) {
			int x = i % cols, z = i / cols;
			char c = z < map.Length && x < map[z].Length ? map[z][x] : '.';
			sea[i] = c == '~';
			weights[i] = c == '#' ? OBSTACLE : c >= '1' && c <= '9' ? c - '0' : 1;
		}
	}

	public Location GetLocationInWorld(Vector3 point)
	{
		return new Location(Mathf.RoundToInt(point.x), Mathf.RoundToInt(point.z));
	}

	public Vector3 GetPosition(Location location)
	{
		return new Vector3(location.x, 0, location.z);
	}

	public Vector3 GetPosition(Vector3 point)
	{
		return GetPosition(GetLocationInWorld(point));
	}

	public bool Contains(Location location)
	{
		return location.Contains(cols, rows);
	}

	protected int Index(Vector3 point)
	{
		Build();
		Location location = GetLocationInWorld(point);
		return Contains(location) ? location.GetIndex(cols) : -1;
	}

	public virtual int GetWeight(Location location)
	{
		Build();
		return Contains(location) ? weights[location.GetIndex(cols)] : OBSTACLE;
	}

	public virtual void SetWeight(Vector3 point, int weight)
	{
		int i = Index(point);
		if (i >= 0) weights[i] = weight;
	}

	public virtual void SetObstacle(Vector3 point)
	{
		SetWeight(point, OBSTACLE);
	}

	public virtual bool IsSea(Location location)
	{
		Build();
		return Contains(location) && sea[location.GetIndex(cols)];
	}

	/// <summary>
	/// Whether a mover of that type may stand on the cell: no obstacle, and land or sea as its type
	/// asks (air goes over both).
	/// </summary>
	public virtual bool IsPassable(Location location, Movement.Type type)
	{
		if (GetWeight(location) == OBSTACLE) return false;
		return type == Movement.Type.Air || IsSea(location) == (type == Movement.Type.Sea);
	}

	/// <summary>
	/// Registers the element on the cell of point. With multiple it keeps the cells it has (an
	/// element covering several cells); without, it moves there from them.
	/// </summary>
	public virtual void AddElement(AObject element, Vector3 point, bool multiple)
	{
		if (!multiple) RemoveElement(element);
		int i = Index(point);
		if (i < 0) return;
		if (!elementCells.ContainsKey(element)) elementCells[element] = new List<int>();
		elements[i] = element;
		elementCells[element].Add(i);
	}

	public virtual void RemoveElement(AObject element)
	{
		List<int> cells;
		if (element == null || !elementCells.TryGetValue(element, out cells)) return;
		elementCells.Remove(element);
		foreach (int i in cells) if (elements[i] == element) elements[i] = null;
	}

	public AObject GetElement(Location location)
	{
		Build();
		return Contains(location) ? elements[location.GetIndex(cols)] : null;
	}
}
