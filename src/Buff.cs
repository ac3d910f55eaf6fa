using UnityEngine;

/// <summary>
/// A spell's lasting change to a stack: attack, armour and speed bonuses (negative for a curse)
/// for a number of sessions. A buff with positive negativity is harmful: it can be resisted and
/// dispelled. Creature.AddBuff keeps a copy, so the scroll's buff stays a template.
/// </summary>
[System.Serializable]
public class Buff {
	public string name;
	public int negativity;
	public int sessions = 1;
	public int attack;
	public int armor;
	public int speed;

	[System.NonSerialized]
	public int expires;

	public Buff Copy( int session ) {
		var buff = (Buff)MemberwiseClone();
		buff.expires = session + sessions;
		return buff;
	}

	public void Apply( Creature creature, int sign ) {
		creature.attack += sign * attack;
		creature.armor += sign * armor;
		creature.speed += sign * speed;
	}

	public void RemoveBuff( Creature creature ) {
		if (creature.buffs.Remove( this ))
			Apply( creature, -1 );
	}
}
