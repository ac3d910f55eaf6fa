using UnityEngine;

/// <summary>
/// Its name is the object's name.
/// </summary>
public class Artifact : MonoBehaviour
{
	public ArtifactType type;
	public string description;
	public string longDescription;
	public Texture icon;
}
