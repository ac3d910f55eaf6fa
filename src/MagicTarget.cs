/// <summary>
/// Whose stack a scroll may be cast on: one of the caster's own or one of the enemy's.
/// </summary>
public enum MagicTarget {
	Ally,
	Enemy
}
