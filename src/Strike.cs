/// <summary>
/// One blow: the damage of a whole stack or of a spell, dealt by Creature.Hit.
/// </summary>
public class Strike {
	public DamageType type;
	public float damage;

	public Strike( DamageType type, float damage ) {
		this.type = type;
		this.damage = damage;
	}
}
