using UnityEngine;

/// <summary>
/// The side of the stored enemy. It fields the enemy's army and plays its stacks itself: a stack
/// strikes the nearest opposing stack when it is in reach, else steps to the free cell of its
/// speed range nearest to that stack; with nothing better to do it defends.
/// </summary>
public class EnemyBattleController : FactionController {
	const float THINK_DELAY = 0.5f;

	static string ENEMY {
		get { return string.Format( "player.{0}.enemy", Player.id ); }
	}

	private Enemy enemyReference;
	Enemy enemy {
		get {
			if (enemyReference == null)
				enemyReference = Enemy.Load( ENEMY );
			return enemyReference;
		}
	}

	private Creature active;

	/// <summary>
	/// Called on the map before the battle scene loads: the enemy is kept where this side reads
	/// it and where Player.enemy reads it back after the battle.
	/// </summary>
	public static void InitEnemy( Enemy enemy ) {
		enemy.Save( ENEMY );
	}

	public override int GetCreatureCount() {
		return enemy.army.troops.Length;
	}

	public override Creature GetCreature( int index, BattleFieldBlock block ) {
		var troop = enemy.army.troops[index];
		if (troop.count <= 0 || block == null || block.unit != null)
			return null;

		var prefab = CreatureResource.GetCreatureByIndex( troop.type );
		var morale = Mathf.Clamp( enemy.army.GetMorale( troop, prefab.moraleGroup ), 0, 2 );
		var creature = prefab.Spawn( block, spawnPoints[index % spawnPoints.Length].rotation, faction, troop.count, morale );
		creature.onTurnStarted += OnTurnStarted;
		return creature;
	}

	public override void Defeat() {
		enemy.defeated = true;
	}

	void OnTurnStarted( Unit unit ) {
		active = (Creature)unit;
		Invoke( "Act", THINK_DELAY );
	}

	void Act() {
		var unit = active;
		Creature target = null;
		foreach (var other in battleScenario.units) {
			var creature = other as Creature;
			if (creature != null && creature.alive && creature.faction != faction
				&& (target == null || Distance( unit, creature.position ) < Distance( unit, target.position )))
				target = creature;
		}

		if (target == null) {
			unit.Defend();
		}
		else if (unit.attackLogic.InReach( unit, target, meleeAttackRange )) {
			unit.Attack( target );
		}
		else {
			var best = unit.block;
			var range = GetRangeFromSpeed( unit.speed ) / 2;
			foreach (var block in world.blocks) {
				if (block.free && Utils.IsQuadRangeLow( block.position, unit.position, range )
					&& Distance( target, block.position ) < Distance( target, best.position ))
					best = block;
			}

			if (best != unit.block)
				unit.Move( best );
			else
				unit.Defend();
		}
	}

	static float Distance( Creature creature, Vector3 point ) {
		return Vector3.Distance( creature.position, point );
	}
}
