using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fighter of the battle. BattleScenario hands it the shared Turn; whoever drives the unit (its
/// faction controller through onTurnStarted, or the unit itself) ends the turn with turn.Finish().
/// </summary>
public class Unit : AObject {
	public string faction;
	public float initiative;

	[System.NonSerialized]
	public Turn turn;

	public event System.Action<Unit> onTurnStarted;

	public virtual bool alive {
		get { return true; }
	}

	public virtual void StartTurn( Turn turn ) {
		turn.Init( this );
		if (onTurnStarted != null)
			onTurnStarted( this );
	}

	public virtual void OnTurnFinished( Turn turn ) {}

	/// <summary>
	/// Higher initiative acts first.
	/// </summary>
	public class InitiativeComparer : IComparer<Unit> {
		public int Compare( Unit a, Unit b ) {
			return b.initiative.CompareTo( a.initiative );
		}
	}
}
