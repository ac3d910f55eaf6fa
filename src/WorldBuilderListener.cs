using UnityEngine;

/// <summary>
/// Told by the WorldBuilder once the map is loaded.
/// </summary>
public abstract class WorldBuilderListener : MonoBehaviour
{
	public abstract void OnMapLoaded(WorldBuilder worldBuilder);
}
