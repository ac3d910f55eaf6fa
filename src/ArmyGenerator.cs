using UnityEngine;

/// <summary>
/// Random armies. Creature types are taken as ordered by strength: an army of level L is drawn
/// from types L to L + spread - 1, and leadership is the hit points of the whole army.
/// </summary>
public class ArmyGenerator : MonoBehaviour
{
	public int spread = 3;
	public int minTroops = 2;

	static ArmyGenerator generatorReference;

	public static ArmyGenerator Find()
	{
		if (generatorReference == null)
		{
			generatorReference = (ArmyGenerator)FindObjectOfType(typeof(ArmyGenerator));
		}
		return generatorReference;
	}

	/// <summary>
	/// Each troop gets an equal share of leadership, at least one creature; a type drawn twice
	/// joins its troop.
	/// </summary>
	public Army Generate(int level, float leadership)
	{
		Army army = new Army();
		int types = CreatureResource.Find().creatures.Length;
		int troops = Random.Range(minTroops, Army.SIZE + 1);
		for (int i = 0; i < troops; i++)
		{
			int type = Mathf.Min(level + Random.Range(0, spread), types - 1);
			Creature creature = CreatureResource.GetCreatureByIndex(type);
			army.AddCreature(type, Mathf.Max(1, Mathf.RoundToInt(leadership / troops / creature.hitPoints)));
		}
		return army;
	}
}
