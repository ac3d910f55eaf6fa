using UnityEngine;

/// <summary>
/// The creature prefabs of the scene; a creature's type is its index here.
/// </summary>
public class CreatureResource : MonoBehaviour
{
	public Creature[] creatures;

	static CreatureResource resourceReference;

	public static CreatureResource Find()
	{
		if (resourceReference == null)
		{
			resourceReference = (CreatureResource)FindObjectOfType(typeof(CreatureResource));
		}
		return resourceReference;
	}

	public static Creature GetCreatureByIndex(int index)
	{
		return Find().creatures[index];
	}
}
