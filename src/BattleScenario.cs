/*
 * Runs a turn-based battle. Start lays out the chosen setting, adds a catapult in siege mode, lets
 * both sides spawn their units into units and sorts them by initiative. Each session refills queue
 * with the catapult followed by every unit. NextTurn pops the next living unit and hands it the
 * shared Turn; when that Turn finishes, every living unit reacts and NextTurn runs again. The loop
 * ends once one side has no living units, and that check also reports victory and defeat to the
 * faction controllers.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleScenario : MonoBehaviour {
	const float START_DELAY = 0.5f;
	const string TIPS = "battle.tips";

	public List<Unit> units;
	public List<Unit> queue;
	public Unit activeUnit;
	public Side sideA; //attacker
	public Side sideB; //defender
	
	public Turn turn;
	
	public bool finished;

	public BattleSetting[] settings;

	public Transform catapultSpawnLocation;
	public Catapult catapultPrefab;
	private Catapult catapult;

	public bool tips {
		// Stored under a key with no player id, so once the tips dialog is closed it stays skipped
		// for every player.
		get { return PlayerPrefs.GetInt(TIPS, 0) > 0; }
		set { PlayerPrefs.SetInt (TIPS, (value) ? 1 : 0); }
	}

	
	public event System.Action<BattleScenario> onNextSession;

	static string SIEGE {
		get { return string.Format ("player.{0}.scenario.siege", Player.id); }
	}
	
	static string SETTING {
		get { return string.Format ("player.{0}.scenario.setting", Player.id); }
	}
	
	public static int setting {
		get { return PlayerPrefs.GetInt(SETTING, 0); }
		set { PlayerPrefs.SetInt(SETTING, value);}
	}
	
	public static bool siege {
		get { return PlayerPrefs.GetInt(SIEGE, 0) > 0; }
		set { PlayerPrefs.SetInt(SIEGE, (value)?1:0); }
	}

	static BattleScenario battleScenarioReference;
	public static BattleScenario Find() {
		if ( battleScenarioReference == null ) {
			battleScenarioReference = (BattleScenario)FindObjectOfType (typeof(BattleScenario));
		}
		
		return battleScenarioReference;
	}

	void Start () {
		// The stored setting, set for example by the Siege or Gang menu items, must be a valid
		// index into settings.
		settings[BattleScenario.setting].Init();

		//instantiate catapult
		if ( siege ) {
			catapult = catapultPrefab.Instantiate<Catapult> (catapultSpawnLocation.position, catapultSpawnLocation.rotation);
		}
		
		sideA.Init(units);
		sideB.Init(units);
		
		units.Sort(new Unit.InitiativeComparer());

		//subscribe events
		turn.onFinished += OnTurnFinished;

		if (tips) {
			// Invoke looks the method up by name, so renaming NextTurn breaks the delayed start.
			Invoke ("NextTurn", START_DELAY);
		}
		else {
			var hud = UIController.Find<BattleHUD>();
			hud.tipsDialog.onClosed += OnDialogClosed;
			hud.tipsDialog.Show();
		}

		//play theme music
		BackgroundSoundManager.PlayBattleTheme();
	}



	void OnDialogClosed( Dialog dialog ) {
		dialog.onClosed -= OnDialogClosed;
		tips = true;

		NextTurn();
	}

	
	
	public Turn CatchTurn() {
		// Puts the active unit back at the head of the queue, so the next NextTurn gives it
		// another turn in the same session.
		queue.Insert(0, activeUnit);
		return turn;
	}



	void NextTurn() {
		if (!IsBattleFinish()) {
			activeUnit = GetNextUnit();
			if (activeUnit != null) {
				activeUnit.StartTurn (turn);
			}
			else {
				queue.Clear();
				if (catapult != null) {
					queue.Add(catapult);
				}
				// The catapult comes first, then units in the initiative order set in Start. The
				// recursive call below ends because IsBattleFinish has just found a living unit on
				// each side, and all of those units are now queued.
				queue.AddRange(units);

				// Sessions are counted from the first refill, so the opening session is 1 when
				// session starts at 0.
				turn.session++;
				if (onNextSession != null)
					onNextSession(this);
				
				NextTurn();
			}
		}
		else {
			//stop music
			BackgroundSoundManager.StopTheme();
		}
	}

	
	
	Unit GetNextUnit() {
		while (queue.Count > 0) {
			var unit = queue[0];
			queue.RemoveAt(0);
			// Dead units are dropped as they are reached, so a unit killed mid-session loses its
			// pending turn.
			if (unit.alive) return unit;
		}

		return null;
	}



	void OnTurnFinished( Turn turn ) {

		//execute units actions
		for (var i = 0; i < units.Count; i++) {
			if ( units[i].alive )
				units[i].OnTurnFinished(turn);
		}

		NextTurn();
	}



	public void Finished() {
		//stop music
		BackgroundSoundManager.StopTheme();
	}


	#region Auxliary methods

	bool IsBattleFinish() {
		var aliveA = 0;
		var aliveB = 0;

		for (var i = 0; i < units.Count; i++) {
			var unit = units[i];
			// Units whose faction matches neither side are not counted.
			if (unit.faction == sideA.faction) {
				if (unit.alive) aliveA += 1;
			}
			else if ( unit.faction == sideB.faction ) {
				if (unit.alive) aliveB += 1;
			}
		}

		// Side A is checked first, so if both sides are empty, side A is the one defeated.
		if (aliveA == 0) {
			sideA.factionController.Defeat();
			sideB.factionController.Victory();
			return true;
		}
		
		if (aliveB == 0) {
			sideA.factionController.Victory ();
			sideB.factionController.Defeat ();
			return true;
		}

		return false;
	}

	#endregion



	#region Specific methods

	[ContextMenu ("Siege")]
	void Siege() {
		BattleScenario.siege = true;
		BattleScenario.setting = 2; 
	}
	
	[ContextMenu ("Gang")]
	void Gang() {
		BattleScenario.siege = false;
		BattleScenario.setting = 1; 
	}
	#endregion



	[System.Serializable]
	public class Side {
		public FactionController factionController;



		public string faction {
			get { return factionController.faction; }
		}
		
		
		
		/// <summary>
		/// Tries GetCreatureCount spawns. A null creature is skipped, so a side can
		/// field fewer units.
		/// </summary>
		public void Init( List<Unit> units ) {
			var count = factionController.GetCreatureCount();
			var world = (BattlefieldWorld)World.Find ();
			
			for (var i = 0; i < count; i++) {
				var block = world.GetBlock<BattleFieldBlock>( factionController.GetSpawnPoint(i) );
				
				var unit = factionController.GetCreature( i, block );
				if (unit != null) {
					units.Add( unit );
				}
			}
		}
	}
}
