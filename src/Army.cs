using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A fixed row of troop slots; an empty slot keeps its place with a count of 0. Packed as
/// "type:count" per slot, joined by ';'.
/// </summary>
public class Army
{
	public const int SIZE = 5;
	const int PEASANT = 0;
	const int PEASANTS = 20;

	public Troop[] troops = new Troop[SIZE];

	public event Action<Army> onArmyUpdated;

	/// <summary>
	/// The army a defeated hero starts again with.
	/// </summary>
	public static Army peasants
	{
		get
		{
			Army army = new Army();
			army.AddCreature(PEASANT, PEASANTS);
			return army;
		}
	}

	public int troopCount
	{
		get
		{
			int count = 0;
			foreach (Troop troop in troops)
			{
				if (troop.count > 0) count++;
			}
			return count;
		}
	}

	public Army()
	{
		for (int i = 0; i < SIZE; i++)
		{
			troops[i] = new Troop(0, 0);
		}
	}

	public Army(string packed) : this()
	{
		string[] slots = packed.Split(';');
		for (int i = 0; i < SIZE && i < slots.Length; i++)
		{
			string[] values = slots[i].Split(':');
			if (values.Length == 2)
			{
				troops[i] = new Troop(int.Parse(values[0]), int.Parse(values[1]));
			}
		}
	}

	public string Pack()
	{
		string[] slots = new string[SIZE];
		for (int i = 0; i < SIZE; i++)
		{
			slots[i] = troops[i].type + ":" + troops[i].count;
		}
		return string.Join(";", slots);
	}

	Troop GetTroop(int type)
	{
		foreach (Troop troop in troops)
		{
			if (troop.count > 0 && troop.type == type) return troop;
		}
		return null;
	}

	/// <summary>
	/// True when a troop of that type is in the army or a slot is free for it.
	/// </summary>
	public bool CheckTroop(int type)
	{
		return GetTroop(type) != null || troopCount < SIZE;
	}

	/// <summary>
	/// Joins a troop of the same type, else fills the first free slot; with neither nothing is
	/// added.
	/// </summary>
	public void AddCreature(int type, int count)
	{
		Troop troop = GetTroop(type);
		if (troop == null)
		{
			troop = Array.Find(troops, t => t.count <= 0);
			if (troop == null) return;
			troop.type = type;
			troop.count = 0;
		}
		troop.count += count;
		Updated();
	}

	public void RemoveCreature(int type, int count)
	{
		Troop troop = GetTroop(type);
		if (troop != null)
		{
			troop.count = Mathf.Max(troop.count - count, 0);
			Updated();
		}
	}

	/// <summary>
	/// Empties the troop's slot; the other troops keep their slots.
	/// </summary>
	public void Dismiss(Troop troop)
	{
		troop.count = 0;
		Updated();
	}

	public void ReplaceTroops(int indexA, int indexB)
	{
		Troop troop = troops[indexA];
		troops[indexA] = troops[indexB];
		troops[indexB] = troop;
		Updated();
	}

	/// <summary>
	/// 1 when every other troop shares the morale group, 0 with one foreign group, -1 with more.
	/// </summary>
	public int GetMorale(Troop troop, Creature.MoraleGroup group)
	{
		List<Creature.MoraleGroup> groups = new List<Creature.MoraleGroup>();
		foreach (Troop other in troops)
		{
			if (other != troop && other.count > 0)
			{
				Creature.MoraleGroup otherGroup = CreatureResource.GetCreatureByIndex(other.type).moraleGroup;
				if (otherGroup != group && !groups.Contains(otherGroup)) groups.Add(otherGroup);
			}
		}
		return Mathf.Max(1 - groups.Count, -1);
	}

	void Updated()
	{
		if (onArmyUpdated != null)
		{
			onArmyUpdated(this);
		}
	}

	public class Troop
	{
		static readonly int[] SIZES = { 5, 10, 20, 50, 100, 250, 500, 1000 };
		static readonly string[] WORDS = { "Few", "Several", "Pack", "Lots", "Horde", "Throng", "Swarm", "Zounds", "Legion" };

		public int type;
		public int count;

		public Troop(int type, int count)
		{
			this.type = type;
			this.count = count;
		}

		/// <summary>
		/// The word shown for a troop whose number is not told, e.g. 12 gives "Pack".
		/// </summary>
		public string size
		{
			get
			{
				int i = 0;
				while (i < SIZES.Length && count >= SIZES[i]) i++;
				return WORDS[i];
			}
		}

		/// <summary>
		/// Highest creature fee first, empty troops last: the order in which unpaid troops leave.
		/// </summary>
		public class FeeComparer : Comparer<Troop>
		{
			public override int Compare(Troop a, Troop b)
			{
				return Fee(b).CompareTo(Fee(a));
			}

			static int Fee(Troop troop)
			{
				return troop.count > 0 ? CreatureResource.GetCreatureByIndex(troop.type).fee : -1;
			}
		}
	}
}
