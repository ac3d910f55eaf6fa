/// <summary>
/// Adds units times effect, truncated, creatures of creatureType; for example, 10 units at 0.15
/// gives 1.
/// </summary>
public class NecromancySkill : PlayerSkill
{
	public int creatureType;

	public void Apply(Player player, int units)
	{
		int count = (int) (units * effect);
		
		if (count > 0 && player.CheckCreature(creatureType))
		{
			player.AddCreature(creatureType, count);
		}
	}
}
