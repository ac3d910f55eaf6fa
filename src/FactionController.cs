/*
 * Base for one battle side. Its faction is the GameObject tag, and it lazily finds the world and
 * the battle scenario. It offers overridable hooks for how many creatures to spawn, how to build
 * each one, where each stands and what happens on victory or defeat. The base versions spawn
 * nothing and react to nothing.
 */
using UnityEngine;

public class FactionController : MonoBehaviour {
	public Transform[] spawnPoints;

	private BattlefieldWorld worldReference;
	protected BattlefieldWorld world {
		get {if (worldReference == null) worldReference = (BattlefieldWorld)World.Find ();
			return worldReference;
		}
	}



	private BattleScenario battleScenarioReference;
	protected BattleScenario battleScenario {
		get {
			if (battleScenarioReference == null) {
				battleScenarioReference = BattleScenario.Find();
			}
			
			return battleScenarioReference;
		}
	}



	public string faction {
		get { return tag; }
	}



	public virtual int GetCreatureCount() {
		return 5;
	}



	protected float meleeAttackRange {
		get { return 3f; }
	}

	public virtual Creature GetCreature( int index, BattleFieldBlock block ) {
		return null;
	}
	
	
	
	public virtual Vector3 GetSpawnPoint( int index ) {
		// Indices wrap, so with 5 spawn points index 6 uses point 1.
		return spawnPoints[index % spawnPoints.Length].position;
	}
	
	
	protected float GetRangeFromSpeed( int speed ) {
		// Speed 3 gives a range of 7.
		return 2.0f * speed + 1;
	}




	public virtual void Victory() {}

	public virtual void Defeat() {}
	
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		for (var i = 0; i < spawnPoints.Length; i++) {
			if ( spawnPoints[i] != null )
				Gizmos.DrawWireCube( spawnPoints[i].position, Vector3.one * 0.25f );
		}
	}
}
