using UnityEngine;

/// <summary>
/// The side of the stored enemy. It fields the enemy's army and plays its stacks itself: a stack
/// strikes the nearest opposing stack when it is in reach, else steps to the free cell of its
/// speed range nearest to that stack; with nothing better to do it defends. An enemy with magic
/// power first reads one scroll a session, as the player's side may.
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
	private int castSession;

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
		if (enemy.magicPower > 0 && castSession != battleScenario.turn.session) {
			Cast();
			return;
		}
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

	/// <summary>
	/// One of the scrolls, not used up, with the enemy's power: an enemy scroll on one of the
	/// player's stacks, an ally scroll on one of its own. The spell takes the turn; the stack acts
	/// again right after it.
	/// </summary>
	void Cast() {
		var scrolls = MagicController.Find().scrolls;
		var scroll = scrolls[Random.Range( 0, scrolls.Length )];
		var targets = battleScenario.units.FindAll( delegate(Unit unit) {
			return unit.alive && unit is Creature && (unit.faction == faction) == (scroll.target == MagicTarget.Ally);
		} );
		castSession = battleScenario.turn.session;
		scroll.Apply( (Creature)targets[Random.Range( 0, targets.Count )], battleScenario.CatchTurn(), enemy.magicPower, false );
	}

	static float Distance( Creature creature, Vector3 point ) {
		return Vector3.Distance( creature.position, point );
	}
}
