using UnityEngine;

/// <summary>
/// How a kind of creature strikes: damage per creature, its type, and reach. Ranges are the side
/// of a square of cells centred on the stack, as the faction controller's (melee 3: the cells
/// around it). A range of 0 means melee only; a larger one lets the stack shoot that far. Morale
/// moves the damage by moraleBonus per step away from MED.
/// </summary>
[System.Serializable]
public class AttackLogic {
	public float minDamage = 1;
	public float maxDamage = 2;
	public float range;
	public DamageType damageType = DamageType.Physical;
	public float moraleBonus = 0.25f;

	public float GetMinDamage( int morale ) {
		return minDamage * (1f + moraleBonus * (morale - 1));
	}

	public float GetMaxDamage( int morale ) {
		return maxDamage * (1f + moraleBonus * (morale - 1));
	}

	public bool InReach( Creature attacker, Creature target, float meleeRange ) {
		return Utils.IsQuadRangeLow( attacker.position, target.position, Mathf.Max( meleeRange, range ) / 2 );
	}

	/// <summary>
	/// The blow of the whole stack.
	/// </summary>
	public Strike GetStrike( Creature attacker ) {
		var damage = Random.Range( GetMinDamage( attacker.morale ), GetMaxDamage( attacker.morale ) );
		return new Strike( damageType, damage * attacker.count );
	}
}
