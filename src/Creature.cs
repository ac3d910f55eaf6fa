using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the map a creature prefab only carries the stats of its kind. In battle a copy made by Spawn
/// is a stack of count creatures: the top one has health left of hitPoints, a hit takes whole
/// creatures off as the damage runs through them, and a heal brings fallen ones back up to
/// limitCount, the count the stack started with.
/// </summary>
public class Creature : Unit {
	public enum MoraleGroup {
		People,
		Elves,
		Dwarves,
		Beasts,
		Undead
	}

	const float ACTION_DELAY = 0.5f;
	// Every point of attack above the target's armour adds 5% to a physical strike, every point
	// below takes 5% off, down to a quarter.
	const float ARMOR_STEP = 0.05f;
	const float DEFENCE = 0.5f;

	public Texture icon;
	public string special;
	public MoraleGroup moraleGroup;
	public float hitPoints = 10;
	public int speed = 2;
	public int fee;
	public float resistance;
	public AttackLogic attackLogic;

	// Battle state of a spawned stack.
	public int morale = 1;
	public int count;
	public int limitCount;
	public float health;
	public int attack;
	public int armor;
	public bool defending;
	public BattleFieldBlock block;
	public List<Buff> buffs = new List<Buff>();

	public override bool alive {
		get { return count > 0; }
	}

	/// <summary>
	/// Places a stack of this prefab on the block.
	/// </summary>
	public Creature Spawn( BattleFieldBlock block, Quaternion rotation, string faction, int count, int morale ) {
		var creature = Instantiate<Creature>( block.position, rotation );
		creature.name = name;
		creature.faction = faction;
		creature.count = creature.limitCount = count;
		creature.health = hitPoints;
		creature.morale = morale;
		creature.initiative = speed;
		creature.buffs = new List<Buff>();
		creature.Move( block, false );
		return creature;
	}

	public override void StartTurn( Turn turn ) {
		defending = false;
		for (var i = buffs.Count - 1; i >= 0; i--) {
			if (buffs[i].expires <= turn.session)
				buffs[i].RemoveBuff( this );
		}
		base.StartTurn( turn );
	}

	/// <summary>
	/// Steps onto the block; with endTurn the turn is over after a short pause.
	/// </summary>
	public void Move( BattleFieldBlock block, bool endTurn = true ) {
		if (this.block != null && this.block.unit == this)
			this.block.unit = null;
		LookAt( block.position );
		this.block = block;
		block.unit = this;
		position = block.position;
		if (endTurn)
			Invoke( "EndTurn", ACTION_DELAY );
	}

	public void Attack( Creature target ) {
		LookAt( target.position );
		target.Hit( attackLogic.GetStrike( this ), this );
		Invoke( "EndTurn", ACTION_DELAY );
	}

	/// <summary>
	/// Until its next turn the stack takes half damage.
	/// </summary>
	public void Defend() {
		defending = true;
		Invoke( "EndTurn", ACTION_DELAY );
	}

	/// <summary>
	/// A stack that holds the turn when hit (a spell's target is handed it) ends that turn.
	/// </summary>
	public void Hit( Strike strike, Creature attacker ) {
		if (alive) {
			var damage = strike.damage;
			if (strike.type == DamageType.Physical)
				damage *= Mathf.Max( 0.25f, 1f + ARMOR_STEP * ((attacker != null ? attacker.attack : 0) - armor) );
			if (defending)
				damage *= DEFENCE;

			var total = (count - 1) * hitPoints + health - damage;
			count = Mathf.Max( 0, Mathf.CeilToInt( total / hitPoints ) );
			health = alive ? total - (count - 1) * hitPoints : 0;
			if (!alive) {
				if (block != null && block.unit == this)
					block.unit = null;
				show = false;
			}
		}
		EndTurn();
	}

	public void Heal( float value ) {
		if (!alive) return;
		health += value;
		while (health > hitPoints && count < limitCount) {
			health -= hitPoints;
			count++;
		}
		health = Mathf.Min( health, hitPoints );
	}

	/// <summary>
	/// A buff of the same name is replaced, not stacked.
	/// </summary>
	public void AddBuff( Buff buff ) {
		for (var i = buffs.Count - 1; i >= 0; i--) {
			if (buffs[i].name == buff.name)
				buffs[i].RemoveBuff( this );
		}
		var copy = buff.Copy( BattleScenario.Find().turn.session );
		buffs.Add( copy );
		copy.Apply( this, 1 );
	}

	void LookAt( Vector3 point ) {
		var direction = point - position;
		direction.y = 0;
		if (direction.sqrMagnitude > 0)
			rotation = Quaternion.LookRotation( direction );
	}

	void EndTurn() {
		if (turn != null)
			turn.Finish();
	}
}
