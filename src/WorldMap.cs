using UnityEngine;

/// <summary>
/// The camera that draws the whole map into the texture the world map screen shows.
/// </summary>
public class WorldMap : AObject
{
	public Camera renderCamera;

	static WorldMap mapReference;

	public static WorldMap Find()
	{
		if (mapReference == null) mapReference = (WorldMap) FindObjectOfType(typeof(WorldMap));
		return mapReference;
	}

	public void RenderWorldMap()
	{
		if (renderCamera != null) renderCamera.Render();
	}
}
