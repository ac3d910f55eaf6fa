using UnityEngine;

/// <summary>
/// Holds the map's blocks (its pieces of scenery) and tells every WorldBuilderListener once the
/// map is loaded.
/// </summary>
public class WorldBuilder : AObject
{
	public AObject[] blocks = new AObject[0];

	static WorldBuilder builderReference;

	public static WorldBuilder Find()
	{
		if (builderReference == null) builderReference = (WorldBuilder) FindObjectOfType(typeof(WorldBuilder));
		return builderReference;
	}

	void Start()
	{
		foreach (WorldBuilderListener listener in FindObjectsOfType(typeof(WorldBuilderListener))) {
			listener.OnMapLoaded(this);
		}
	}

	/// <summary>
	/// Shows or hides the blocks within size cells of point on x and z, e.g. so that a camera
	/// renders that area.
	/// </summary>
	public void RenderBlock(Vector3 point, int size, bool value)
	{
		foreach (AObject block in blocks) {
			if (block != null && Utils.IsQuadRangeLow(block.position, point, size)) block.show = value;
		}
	}
}
