using UnityEngine;

/// <summary>
/// The player's side. It fields the player's army with his bonuses and plays his stacks by taps:
/// a tap on a free cell in the active stack's speed range moves it there, on an enemy in reach
/// strikes it, on any other stack shows its info. BattleHUD's defence ends the stack's turn,
/// magic picks a scroll (once a session) that the next tap on a stack of its target side
/// receives, surrender asks first. At the end the losses stay out of the player's army and the
/// battle experience is kept for the map.
/// </summary>
public class PlayerBattleController : FactionController {
	const float COMPLETE_DELAY = 1f;

	public Camera battleCamera;

	private Player playerReference;
	Player player {
		get {
			if (playerReference == null)
				playerReference = Player.Find();
			return playerReference;
		}
	}

	private BattleHUD hudReference;
	BattleHUD hud {
		get {
			if (hudReference == null)
				hudReference = UIController.Find<BattleHUD>();
			return hudReference;
		}
	}

	private Creature[] creatures;
	private Creature active;
	private MagicScroll scroll;
	private bool magicUsed;

	void Start() {
		hud.onDefenceButtonClicked += delegate(BattleHUD a) {
			if (active != null)
				TakeActive().Defend();
		};
		hud.onMagicButtonClicked += delegate(BattleHUD a) {
			if (active != null && !magicUsed)
				hud.magicScreenDialog.Show();
		};
		hud.onInfoButtonClicked += delegate(BattleHUD a) {
			hud.infoDialog.Show( battleScenario );
		};
		hud.onSurrenderButtonClicked += delegate(BattleHUD a) {
			hud.surrenderDialog.Show();
		};
		hud.magicScreenDialog.onScrollSelected += OnScrollSelected;
		hud.surrenderDialog.onConfirmed += OnSurrenderConfirmed;
		hud.creatureInfoDialog.onClosed += delegate(Dialog dialog) {
			hud.creatureInfoDialog.Hide();
		};
		battleScenario.onNextSession += OnNextSession;
	}

	public override int GetCreatureCount() {
		creatures = new Creature[player.army.troops.Length];
		return creatures.Length;
	}

	/// <summary>
	/// Morale as the hero screen shows it; the hero's attack, armour, boots, helm and resistance
	/// go to every stack.
	/// </summary>
	public override Creature GetCreature( int index, BattleFieldBlock block ) {
		var army = player.army;
		var troop = army.troops[index];
		if (troop.count <= 0 || block == null || block.unit != null)
			return null;

		var prefab = CreatureResource.GetCreatureByIndex( troop.type );
		var morale = Mathf.Clamp( army.GetMorale( troop, prefab.moraleGroup ) + player.morale, 0, 2 );
		var creature = prefab.Spawn( block, spawnPoints[index % spawnPoints.Length].rotation, faction, troop.count, morale );
		creature.attack += player.attack;
		creature.armor += player.armor;
		creature.speed += player.speed;
		creature.initiative += player.speed + player.initiative;
		creature.resistance += player.resistance;
		creature.onTurnStarted += OnTurnStarted;
		creatures[index] = creature;
		return creature;
	}

	void OnTurnStarted( Unit unit ) {
		active = (Creature)unit;
	}

	void OnNextSession( BattleScenario battleScenario ) {
		magicUsed = false;
		scroll = null;
		hud.UpdateMagicButtonView( null );
	}

	Creature TakeActive() {
		var creature = active;
		active = null;
		return creature;
	}

	/// <summary>
	/// A tap begun on the battlefield while the HUD alone is shown; the touch's ray meets the
	/// ground plane in the tapped cell.
	/// </summary>
	void Update() {
		if (Input.touchCount == 0 || !hud.show || hud.creatureInfoDialog.show)
			return;
		var touch = Input.GetTouch( 0 );
		if (touch.phase != TouchPhase.Began || UIManager.current.isTouchCaptured)
			return;

		var ray = battleCamera.ScreenPointToRay( new Vector3( touch.position.x, touch.position.y, 0 ) );
		if (ray.direction.y < 0) {
			var block = world.GetBlock<BattleFieldBlock>( ray.origin + ray.direction * ((world.position.y - ray.origin.y) / ray.direction.y) );
			if (block != null)
				OnBlockTapped( block, block.unit as Creature );
		}
	}

	void OnBlockTapped( BattleFieldBlock block, Creature target ) {
		if (active != null && scroll != null) {
			if (target != null && (target.faction == faction) == (scroll.target == MagicTarget.Ally))
				Cast( target );
			else {
				scroll = null;
				hud.UpdateMagicButtonView( null );
			}
		}
		else if (target == null) {
			if (active != null && block.free && Utils.IsQuadRangeLow( block.position, active.position, GetRangeFromSpeed( active.speed ) / 2 ))
				TakeActive().Move( block );
		}
		else if (active != null && target.faction != faction && active.attackLogic.InReach( active, target, meleeAttackRange ))
			TakeActive().Attack( target );
		else
			hud.creatureInfoDialog.Show( target );
	}

	void OnScrollSelected( MagicScreenDialog dialog, MagicScroll scroll ) {
		dialog.Close();
		this.scroll = scroll;
		hud.UpdateMagicButtonView( scroll.icon );
	}

	/// <summary>
	/// The spell takes the turn; the stack acts again right after it.
	/// </summary>
	void Cast( Creature target ) {
		var scroll = this.scroll;
		this.scroll = null;
		magicUsed = true;
		active = null;
		hud.UpdateMagicButtonView( scroll.icon, true );
		scroll.Apply( target, battleScenario.CatchTurn(), player.magic );
	}

	void OnSurrenderConfirmed( SurrenderDialog dialog ) {
		Record();
		battleScenario.Finished();
		player.Surrender();
	}

	/// <summary>
	/// Necromancy raises some of the fallen enemies after a victory.
	/// </summary>
	public override void Victory() {
		var fallen = Record();
		var necromancy = player.skillsController.GetSkillByType( PlayerSkill.Type.Necromancy ) as NecromancySkill;
		if (necromancy != null && necromancy.level > 0)
			necromancy.Apply( player, fallen );
		Invoke( "Won", COMPLETE_DELAY );
	}

	public override void Defeat() {
		Record();
		Invoke( "Lost", COMPLETE_DELAY );
	}

	void Won() {
		player.BattleComplete( true );
	}

	void Lost() {
		player.BattleComplete( false );
	}

	/// <summary>
	/// Takes the fallen out of the player's army and sets the battle experience: the hit points
	/// of the enemies slain. Returns how many enemies fell.
	/// </summary>
	int Record() {
		active = null;
		for (var i = 0; i < creatures.Length; i++) {
			var creature = creatures[i];
			if (creature != null && creature.count < creature.limitCount)
				player.army.RemoveCreature( player.army.troops[i].type, creature.limitCount - creature.count );
		}

		var fallen = 0;
		var exp = 0f;
		foreach (var unit in battleScenario.units) {
			var creature = unit as Creature;
			if (creature != null && creature.faction != faction) {
				fallen += creature.limitCount - creature.count;
				exp += (creature.limitCount - creature.count) * creature.hitPoints;
			}
		}
		player.battleExp = Mathf.RoundToInt( exp );
		return fallen;
	}
}
