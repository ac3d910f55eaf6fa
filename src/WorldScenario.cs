/*
 * Base for world scenarios. It gives the weekly salary and castle tax, a per-player finished flag
 * in PlayerPrefs and a cached lookup of the scenario in the scene. It also raises static events
 * when a scenario starts, completes or fails.
 */
using UnityEngine;

public class WorldScenario : MonoBehaviour {
	const string MAP_FORMAT = "Map{0}";

	public int weekSalary = 100;
	public int rankBonus = 50;
	public int castleBonus = 25;



	public static string GetMapName( int id ) {
		return string.Format (MAP_FORMAT, id);
	}

	
	
	public int GetWeekSalary( int rank ) {
		// Rank 2 gives 100 + 2 * 50 = 200 with the default values.
		return weekSalary + rank * rankBonus;
	}
	
	
	
	public int GetWeekCastleTax( int castles ) {
		// Three castles give 75 with the default bonus.
		return castles * castleBonus;
	}



	static string FINISHED {
		get { return string.Format ("player.{0}.scenario.finished", Player.id); }
	}

	public bool finished {
		get { return PlayerPrefs.GetInt(FINISHED, 0) > 0; }
		set { PlayerPrefs.SetInt (FINISHED, (value) ? 1 : 0); }
	}


	private Player playerReference;
	protected Player player {
		get {
			if (playerReference == null) {
				playerReference = Player.Find();
			}
			
			return playerReference;
		}
	}



	static WorldScenario scenarioReference;
	public static WorldScenario Find() {
		if (scenarioReference == null) {
			scenarioReference = (WorldScenario)FindObjectOfType(typeof(WorldScenario));
		}
		
		return scenarioReference;
	}



	public static T Find<T>() where T : WorldScenario {
		if (scenarioReference == null) {
			scenarioReference = (WorldScenario)FindObjectOfType(typeof(WorldScenario));
		}
		
		// Shares its cache with Find and returns null when the found scenario is not a T.
		return scenarioReference as T;
	}



	public static bool IsScenarioFinished( int playerID ) {
		// Uses the same key format as FINISHED, so it reads any player's flag without switching
		// Player.id.
		return PlayerPrefs.GetInt (string.Format ("player.{0}.scenario.finished", playerID), 0) > 0;
	}



	public static event System.Action<WorldScenario> onScenarioStarted;
	/// <summary>
	/// Static, so subscribers hear every scenario instance; the bool is true for Complete and false
	/// for Fail.
	/// </summary>
	public static event System.Action<WorldScenario, bool> onScenarioFinished;



	public virtual void StartScenario() {
		if (onScenarioStarted != null) {
			onScenarioStarted( this );
		}
	}



	public virtual void Complete() {
		if (onScenarioFinished != null) {
			onScenarioFinished( this, true );
		}
	}
	
	
	
	public virtual void Fail() {
		if (onScenarioFinished != null) {
			onScenarioFinished( this, false );
		}
	}
}
