using UnityEngine;

/// <summary>
/// The attacker's siege engine. BattleScenario puts it first in every session; it throws a stone
/// at a random living stack of the defenders and ends its turn. It stands outside the battle's
/// units, so it is never hit and never counts for a side.
/// </summary>
public class Catapult : Unit {
	const float DELAY = 0.5f;

	public float damage = 20;

	public override void StartTurn( Turn turn ) {
		turn.Init( this );
		Invoke( "Shoot", DELAY );
	}

	void Shoot() {
		var battle = BattleScenario.Find();
		var targets = battle.units.FindAll( delegate(Unit unit) {
			return unit.alive && unit is Creature && unit.faction == battle.sideB.faction;
		} );
		if (targets.Count > 0)
			((Creature)targets[Random.Range( 0, targets.Count )]).Hit( new Strike( DamageType.Physical, damage ), null );
		turn.Finish();
	}
}
