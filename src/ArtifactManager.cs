/*
 * Keeps the artifact prefabs and hands out the ArtifactManager in the scene. It searches once,
 * caches the result, and searches again only when the cached reference is null.
 */
using UnityEngine;

public class ArtifactManager : MonoBehaviour
{
	public Artifact[] artifacts;

	static ArtifactManager managerReference;

	public static ArtifactManager Find()
	{
		if (managerReference == null)
		{
			managerReference = (ArtifactManager)FindObjectOfType(typeof(ArtifactManager));
		}
		return managerReference;
	}
}
