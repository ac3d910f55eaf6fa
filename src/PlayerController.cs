/*
 * Drives the player's world-map flow. Start hooks player, world time, HUD, settings and hero
 * events, then resumes what player.state requires, such as a defeat or victory dialog after a
 * battle. Entering a place, taking an item and attacking are queued in states, and only the head
 * state runs, so one dialog sequence ends before the next begins. Each new week pays the army from
 * salary and castle tax and dismisses troops when money runs short. HUD dialogs are shared, so
 * handlers attach callbacks before showing one and detach them when it resolves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour 
{
	public enum State
	{
		Attack,	Take,Enter
	}
	
	private const string MESSAGE = "Message";
	
	private const string MORALE_TEXT = "You are haven't have enough money to pay your army. Morale of your army is decreased.";
	private const string LEFT_TEXT = "You don't have enough money to pay your army. Some troops left your army.";
	
	private const string QUIT = "Quit";
	
	private const string CONFIRM_TEXT = "Do you really want to quit to Main Menu?";
	
	private const string JOIN = "Join";
	private const string JOIN_FORMAT = "{0} {1}, desires of greatest glory, wish to join your.";
	
	private const string DIG_TITLE = "Dig The Grail";
	private const string DIG_DIALOG = "Do you really want to spend a week digging the grail in this area?";
	private const string DIG_IN_SEA = "You can't digging in the water.";
	private const string ALREADY_DIGGED = "You've already dug in this location.";
	
	public Player player;
	public HeroController heroController;
	
	private HUD hud;
	private WorldScenario scenario;
	
	private int rank;
	private int reward;
	
	private Artifact artifact;
	
	/// <summary>
	/// Element whose Take state is active; OnChestTaken and OnMapPieceTaken cast it back when the
	/// reward dialog closes.
	/// </summary>
	private InteractiveElement item;
	// Elements taken while another Take is still open wait here, one for each queued Take state.
	private Queue<InteractiveElement> items = new Queue<InteractiveElement>();
	/// <summary>
	/// Only the latest entered element is kept, and it is read when an Enter state starts.
	/// </summary>
	private InteractiveElement place;
	
	/// <summary>
	/// Gang offering to join, held between OnPlayerJoin and the confirm or deny handler.
	/// </summary>
	private Gang gang;
	
	/// <summary>
	/// Target for the Attack state and for OnAttackDialogApplied, set by OnPlayerAttacked or by
	/// entering an undefeated castle or crypt.
	/// </summary>
	private Enemy enemy;
	private Vector3 enemyPosition;

	public static event System.Action<PlayerController> onChestTaken;
	public static event System.Action<PlayerController> onCastleCaptured;
	public static event System.Action<PlayerController> onCryptCaptured;
	public static event System.Action<PlayerController> onContractCompleted;
	
	/// <summary>
	/// Pending interactions in arrival order; states[0] is the one being shown.
	/// </summary>
	public List<State> states = new List<State>();
	
	private static PlayerController controllerReference;
	
	public static PlayerController Find()
	{
		// Looks up the scene instance once and reuses the cached reference afterwards.
		if (controllerReference == null)controllerReference = (PlayerController) FindObjectOfType(typeof(PlayerController));return controllerReference;
	}

	private void Start()
	{
		scenario = WorldScenario.Find();

		player.onPlayerEntered += 	OnPlayerEntered;
		player.onPlayerTook += 		OnPlayerTook;
		player.onPlayerAttacked += 	OnPlayerAttacked;
		player.onPlayerJoin += 		OnPlayerJoin;
		player.onMoneyUpdated += 	OnMoneyUpdated;
		player.onRankUpdated += 	OnRankUpdated;
		
		WorldTime worldTime = WorldTime.Find();
		
		worldTime.onNextWeek += OnNextWeek;

		hud = UIController.Find<HUD>();
		
		hud.playerStatusBar.money = player.money;
		
		hud.onExitClicked += 		OnExitClicked;
		hud.onSkipClicked += 		OnDigClicked;
		
		hud.settingsDialog.onExitButtonClicked += 		OnExitClicked;
		hud.settingsDialog.onSensitivityUpdated += 		OnSensitivityUpdated;
		hud.settingsDialog.onSoundUpdated += 			OnSoundUpdated;
		
		heroController.onHeroClicked += OnHeroClicked;
		
		BackgroundSoundManager.PlayWorldTheme();
		
		// Background music plays only when the sound setting is 2; any other value mutes it.
		BackgroundSoundManager.mute = Game.sound != 2;
		
		switch(player.state)
		{
		case Player.State.None:
			heroController.RestoreHero();
			// Until intro is set, the capital dialog is shown first, and OnCapitalDialogClosed
			// calls player.Init before the HUD appears.
			if (player.intro)
			{
				player.CheckSkillPoints();
				hud.Show();
			}
			else
			{
				hud.capitalDialog.onClosed += OnCapitalDialogClosed;
				hud.capitalDialog.Show();
			}
			break;
		case Player.State.Surrender:
		case Player.State.Defeat:
			heroController.RespawnHero();
			hud.defeatDialog.onClosed += OnDefeatDialogClosed;
			hud.defeatDialog.Show();
			break;
		// After a won battle the reward is stored in a field, because the dialog's close handler
		// pays it later.
		case Player.State.Victory:	
			heroController.RestoreHero();
			Enemy enemy = player.enemy;
			switch(enemy.type)
			{
			case Enemy.Type.Gang:
				reward = GangSpawner.GetReward(enemy.id);
				hud.rewardDialog.onClosed += OnRewardTaken;
				hud.rewardDialog.ShowReward(reward);
				break;
			case Enemy.Type.Castle:
				Castle castle = InteractiveElement.Find<Castle>(enemy.id);
				reward = castle.reward;
				// The contract counts as fulfilled only when the player's contract name matches
				// this castle's, and its reward is added to the castle reward.
				if (castle.contract != null && player.contract == castle.contract.name)
				{
					castle.contract.completed = true;
					reward += castle.contract.reward;
					hud.congratulationDialog.Show(castle, castle.contract);
					hud.congratulationDialog.onClosed += OnContractDialogClosed;
				}
				else
				{
					hud.congratulationDialog.onClosed += OnCongratulationDialogClosed;
					hud.congratulationDialog.Show(castle);
				}
				break;
			case Enemy.Type.Crypt:
				Crypt crypt = InteractiveElement.Find<Crypt>(enemy.id);
				artifact = crypt.artifact;
				// A crypt without an artifact gives a map piece instead; both paths close to
				// OnArtifactTaken, which repeats the same null check.
				if (artifact != null)
				{
					hud.rewardDialog.onClosed += OnArtifactTaken;
					hud.rewardDialog.ShowArtifact(artifact);
				}
				else
				{
					hud.rewardDialog.onClosed += OnArtifactTaken;
					hud.rewardDialog.ShowMapPiece();
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Bound to the HUD skip button and only active in a grail scenario; digging is refused on a
	/// ship or where CheckPoint reports the spot already dug.
	/// </summary>
	private void OnDigClicked(HUD arg1)
	{
		GrailScenario grailScenario = scenario as GrailScenario;
		if (grailScenario != null)
		{
			Hero hero = heroController.hero;
			heroController.Interrupt();
			if (hero.ship != null)
			{
				hud.messageDialog.Show(MESSAGE, DIG_IN_SEA);
			}
			else if (grailScenario.CheckPoint(hero.position))
			{
				hud.confirmDialog.onConfirmed 	+= 	OnDigConfirmed;
				hud.confirmDialog.onClosed 		+= 	OnDigCanceled;
				hud.confirmDialog.Show(DIG_TITLE, DIG_DIALOG);
			}
			else
			{
				hud.messageDialog.Show(MESSAGE, ALREADY_DIGGED);
			}
		}
	}
	
	private void OnDigCanceled(Dialog dialog)
	{
		// The confirm dialog is shared by dig, join and exit, so both dig handlers must come off
		// before another caller uses it.
		ConfirmDialog confirmDialog = (ConfirmDialog) dialog;
		confirmDialog.onConfirmed 	-= OnDigConfirmed;
		confirmDialog.onClosed 		-= OnDigCanceled;
	}
	
	private void OnDigConfirmed(ConfirmDialog dialog)
	{
		dialog.onClosed 	-= OnDigCanceled;
		dialog.onConfirmed 	-= OnDigConfirmed;
		
		dialog.Close();
		
		GrailScenario grailScenario = scenario as GrailScenario;
		if (grailScenario != null)
		{
			grailScenario.DigGrail(heroController.hero.position);
		}
	}
	
	private void OnSoundUpdated(SettingsDialog dialog, int sound)
	{
		Game.sound = sound;
		BackgroundSoundManager.mute = Game.sound != 2;
	}
	
	private void OnPlayerJoin(Player player, Gang gang)
	{
		heroController.Interrupt();
		
		this.gang = gang;
		
		hud.confirmDialog.onConfirmed 	+= 	OnJoinConfirmed;
		hud.confirmDialog.onClosed 		+= 	OnJoinDenied;
		
		Creature creature = CreatureResource.GetCreatureByIndex(gang.traitor.type);
		
		hud.confirmDialog.Show(JOIN, string.Format(JOIN_FORMAT, gang.traitor.size, creature.name));
	}
	
	private void OnJoinConfirmed(ConfirmDialog dialog)
	{
		dialog.onConfirmed 	-= 	OnJoinConfirmed;
		dialog.onClosed 	-= 	OnJoinDenied;
		
		// The joining troop adds gang.traitor.count creatures, and the gang is then dismissed.
		player.AddCreature(gang.traitor.type, gang.traitor.count);
		
		gang.Dismiss();
		
		dialog.Close();
	}
	
	private void OnJoinDenied(Dialog dialog)
	{
		ConfirmDialog confirmDialog = (ConfirmDialog) dialog;
		
		confirmDialog.onConfirmed 	-= 	OnJoinConfirmed;
		dialog.onClosed 	-= 	OnJoinDenied;
		
		// Refusing the offer makes the gang attack the player.
		gang.Attack(true);
	}
	
	private void OnRankUpdated(Player player)
	{
		SoundManager.PlayClip(SoundManager.Clip.Notify);
		
		List<PlayerSkill> skills = player.skillsController.GetAvailableSkills(Player.hero);
		
		hud.newRankDialog.onClosed 	+= 	OnRankDialogClosed;
        // The dialog shows the salary for the new rank and the skills the hero may pick.
        hud.newRankDialog.Show(player.title, scenario.GetWeekSalary(player.rank), skills);
	}
	
	private void OnRankDialogClosed(Dialog dialog)
	{
		dialog.onClosed -= OnRankDialogClosed;
		
        PlayerSkill selectedSkill = ((NewRankDialog)dialog).selectedSkill;
        // No skill is added when the dialog closes without a selection.
        if (selectedSkill != null)
        {
			player.skillsController.AddPlayerSkill(selectedSkill);
        }
	}
	
	private void OnCapitalDialogClosed(Dialog dialog)
	{
		dialog.onClosed -= OnCapitalDialogClosed;
		player.Init();
		hud.Show();
	}
	private void OnHeroClicked(HeroController heroController, Hero hero)
	{
		hud.ShowHeroInfo();
	}
	
	private void OnSensitivityUpdated(SettingsDialog dialog, float value)
	{
		heroController.dynamicCamera.SetSensitivity(value);
	}

	/// <summary>
	/// Opens settings with the camera's sensitivity range; the SettingsDialog overload below is the
	/// settings exit button asking to quit.
	/// </summary>
	private void OnExitClicked(HUD hud)
	{
		float minSensitivity 	= heroController.dynamicCamera.sensitivityRange.min;
		float maxSensitivity 	= heroController.dynamicCamera.sensitivityRange.max;
		float rate 		= heroController.dynamicCamera.sensitivityRate;
		
		hud.settingsDialog.Show(minSensitivity, maxSensitivity, rate, Game.sound);
	}
	
	#region Exit on current location
	
	private void OnExitClicked(SettingsDialog settingsDialog)
	{
		hud.confirmDialog.onConfirmed += OnExitConfirmed;
		hud.confirmDialog.onClosed += OnExitCanceled;
		
		hud.confirmDialog.Show(QUIT, CONFIRM_TEXT);
	}
	
	private void OnExitCanceled(Dialog dialog)
	{
		ConfirmDialog confirmDialog = (ConfirmDialog) dialog;
		confirmDialog.onConfirmed -= OnExitConfirmed;
		confirmDialog.onClosed -= OnExitCanceled;
		
		// Cancel closes the dialog itself; the confirm path instead leaves the location through
		// player.Quit.
		confirmDialog.Close();
	}
	
	private void OnExitConfirmed(ConfirmDialog dialog)
	{
		dialog.onConfirmed 	-= OnExitConfirmed;
		dialog.onClosed 	-= OnExitCanceled;
		
		player.Quit();
	}
	
	#endregion
	
	#region Every week army salary passing
	
	private void OnNextWeek(WorldTime worldTime)
	{
		int weeks = worldTime.weeks;
		// player.week records the last paid week, so payment happens once per week number.
		if (player.week < weeks)
		{
			player.week = weeks;
			
			// For example, salary 500 and tax 200 against troops of 10 × 30 and 5 × 50 (cost 550)
			// gives an increment of 150, added to money.
			int fee = scenario.GetWeekSalary(player.rank) + player.bonus;
			int tax = scenario.GetWeekCastleTax(player.castles);
			int cost = 0;
			
			Army.Troop[] troops = player.army.troops;
			foreach(Army.Troop troop in troops)
			{
				if (troop.count > 0)
				{
					Creature creature = CreatureResource.GetCreatureByIndex(troop.type);
					cost += troop.count * creature.fee;
				}
			}
			
			int increment = fee + tax - cost;
			
			if (increment > 0)
			{
				player.IncreaseMoney(increment);
				hud.weeklyReport.Show(weeks, fee, tax, -cost, increment);
			}
			else
			{
				// An increment of zero or less is charged through ForcePayment, and any amount it
				// returns is treated as still owed and covered by dismissing troops.
				int left = player.ForcePayment(Mathf.Abs(increment));
				if (left > 0)
				{
					List<Army.Troop> list = new List<Army.Troop>(troops);
					// Troops are taken in the order FeeComparer gives, each removed from the list
					// once handled.
					list.Sort(new Army.Troop.FeeComparer());

					while(left > 0 && list.Count > 0)
					{
						Army.Troop troop = list[0];

						Creature creature = CreatureResource.GetCreatureByIndex(troop.type);
						int amount = creature.fee;
						// Creatures with no fee are skipped, since dismissing them covers nothing.
						if (amount > 0)
						{
							// With 100 owed and 10 creatures at fee 30, 300 − 30 = 270 > 100, so
							// Mathf.CeilToInt(100 / 30) = 4 leave and the debt is cleared; with 3
							// creatures, 90 − 30 = 60 ≤ 100, so the whole troop is dismissed and
							// 10 remains owed.
							if(troop.count * amount - amount > left)
							{
								player.army.RemoveCreature(troop.type, Mathf.CeilToInt((float)left / amount));
								left = 0;
							}
							else
							{
								left -= troop.count * amount;
								player.army.Dismiss(troop);
							}
						}
						
						list.RemoveAt(0);
					}
	
					hud.messageDialog.Show(MESSAGE, LEFT_TEXT);
				}
				else
				{
					// The weekly report appears only when the forced payment covered everything;
					// otherwise the troops-left message replaces it.
					hud.weeklyReport.Show(weeks, fee, tax, -cost, increment);
				}
			}
		}
	}
	
	#endregion
	
	#region Manage player states - fight acrion, entering and taking
	
	private void AddState(State state)
	{
		states.Add(state);
		
		// A new state starts at once only if nothing else is active; otherwise it waits until
		// EndState removes the active one.
		if (states.Count == 1)
		{
			StartState(states[0]);
		}
	}
	
	private void StartState(State state)
	{
		switch(state)
		{
			case State.Attack:
				SoundManager.PlayClip(SoundManager.Clip.Horn);
				// Moves the hero toward the stored enemy position before the battle is loaded.
				heroController.Attack(enemyPosition);
				player.LoadBattle(enemy);
			break;
			case State.Enter:
				SoundManager.PlayClip(SoundManager.Clip.OpenDoor);
				
				Town town = place as Town;
				if (town != null)
				{
					hud.townDialog.onClosed += OnDialogClosed;
					hud.townDialog.Show(town);
				}
				else
				{
					Barrack barrack = place as Barrack;
					if (barrack != null)
					{
						hud.recruitDialog.onClosed += OnDialogClosed;
						hud.recruitDialog.Show(barrack);
					}
					else
					{
						Castle castle = place as Castle;
						if (castle != null)
						{
							// A defeated castle or crypt opens recruiting from its barrack; an
							// undefeated one stores its enemy and position and offers an attack.
							if (castle.defeated)
							{
								hud.recruitDialog.onClosed += OnDialogClosed;
								hud.recruitDialog.Show(castle.barrack);
							}
							else
							{
								enemy = castle.enemy;
								enemyPosition = castle.position;
								hud.attackDialog.Show(castle, player.siegeWeapon);
								hud.attackDialog.onClosed 	+= 	OnDialogClosed;
								hud.attackDialog.onApplied += 	OnAttackDialogApplied;
							}
						}
						else
						{
							Crypt crypt = place as Crypt;
							if (crypt != null)
							{
								if (crypt.defeated)
								{
									hud.recruitDialog.onClosed += OnDialogClosed;
									hud.recruitDialog.Show(crypt.barrack);
								}
								else
								{
									enemy = crypt.enemy;
									enemyPosition = crypt.position;
									hud.attackDialog.Show(crypt);
									hud.attackDialog.onClosed 	+= 	OnDialogClosed;
									hud.attackDialog.onApplied += 	OnAttackDialogApplied;
								}
							}
							else
							{
								MagicGuild magicGuild = place as MagicGuild;
								if (magicGuild != null)
								{
									hud.magicGuildDialog.onClosed += OnDialogClosed;
									hud.magicGuildDialog.Show(magicGuild.scrolls);
								}
								else
								{
									Capital capital = place as Capital;
									if (capital != null)
									{
										hud.capitalDialog.onClosed += OnDialogClosed;
										hud.capitalDialog.Show(capital);
									}
								}
							}
						}
					}
				}
				break;
			case State.Take:
				SoundManager.PlayClip(SoundManager.Clip.OpenChest);
				// Each Take state dequeues the element enqueued with it, so the queue and the Take
				// entries stay paired.
				item = items.Dequeue();
				Chest chest = item as Chest;
				if (chest != null)
				{
					hud.rewardDialog.onClosed += OnChestTaken;
					if (chest.scroll != null)
					{
						hud.rewardDialog.ShowScroll(chest.scroll);
					}
					else
					{
						hud.rewardDialog.ShowGoldChest(chest.gold);
					}
				}
				else
				{
					MapPiece mapPiece = item as MapPiece;
					if (mapPiece != null)
					{
						hud.rewardDialog.onClosed += OnMapPieceTaken;
						hud.rewardDialog.ShowMapPiece();
					}
				}
				break;
		}
	}

	private void OnMapPieceTaken(Dialog dialog)
	{
		dialog.onClosed -= OnMapPieceTaken;
		
		MapPiece mapPiece = (MapPiece) item;
		mapPiece.Take();
		player.AddGrailMapPieces(1);
		
		EndState(State.Take);
	}

	private void OnChestTaken(Dialog dialog)
	{
		dialog.onClosed 	-= 	OnChestTaken;

		Chest chest = (Chest) item;
		if (chest.scroll != null)
		{
			player.AddScroll(chest.scroll.name, 1);
		}
		else
		{
			player.IncreaseMoney(chest.gold);
		}
		
		chest.Open();
		
		EndState(State.Take);
		
		if (onChestTaken != null)
		{
			onChestTaken.Invoke(this);
		}
	}
	
	private void OnDialogClosed(Dialog dialog)
	{
		dialog.onClosed -= OnDialogClosed;
		
		EndState(State.Enter);
	}

	private void EndState(State state)
	{
		// List.Remove drops the first entry of that kind, which is the active head because only
		// the head's handlers call this; the next head then starts.
		states.Remove(state);
		
		if (states.Count > 0)
		{
			StartState(states[0]);
		}
	}
	
	#endregion
	
	private void OnDefeatDialogClosed(Dialog dialog)
	{
		dialog.onClosed -= OnDefeatDialogClosed;
		
		player.deaths ++;
		
		// Battle experience is granted even after a loss.
		player.AddExperience(player.battleExp);
		
		// Only a Defeat, not a Surrender, also costs a week through heroController.NextWeek.
		if (player.state == Player.State.Defeat)
		{
			heroController.NextWeek();
		}
		
		player.ResetState();
	}
	
	private void OnPlayerTook(Player player, InteractiveElement element)
	{
		items.Enqueue(element);
		
		AddState(State.Take);
	}
	
	private void OnPlayerEntered(Player player, InteractiveElement element)
	{
		place = element;
		
		AddState(State.Enter);
	}
	
	private void OnAttackDialogApplied(AttackDialog attackDialog)
	{
		EndState(State.Enter);
		
		player.Attack(enemy, enemyPosition);
	}
	
	private void OnMoneyUpdated(Player player, int money)
	{
		hud.playerStatusBar.money = money;
	}
	
	private void OnCongratulationDialogClosed(Dialog dialog)
	{
		dialog.onClosed -= OnCongratulationDialogClosed;
		
		player.castles ++;
		player.IncreaseMoney(reward);
		player.AddExperience(player.battleExp);
		player.ResetState();
		
		if (onCastleCaptured != null)
		{
			onCastleCaptured.Invoke(this);
		}
	}
	
	private void OnContractDialogClosed(Dialog dialog)
	{
		dialog.onClosed -= OnContractDialogClosed;
		
		player.castles ++;
		// reward already includes the contract reward added in Start, and both the castle and
		// contract events are raised.
		player.IncreaseMoney(reward);
		player.AddExperience(player.battleExp);
		player.ResetState();
		
		if (onCastleCaptured != null)
		{
			onCastleCaptured.Invoke(this);
		}
		
		if (onContractCompleted != null)
		{
			onContractCompleted.Invoke(this);
		}
	}
	
	
	private void OnRewardTaken(Dialog dialog)
	{
		dialog.onClosed -= OnRewardTaken;
		
		player.IncreaseMoney(reward);
		player.AddExperience(player.battleExp);
		player.ResetState();
	}
	
	private void OnArtifactTaken(Dialog dialog)
	{
		dialog.onClosed -= OnArtifactTaken;
		
		if (artifact != null)
		{
			player.AddArtifact(artifact.type);
		}
		else
		{
			player.AddGrailMapPieces(1);
		}
		
		player.AddExperience(player.battleExp);
		player.ResetState();
		
		if (onCryptCaptured != null)
		{
			onCryptCaptured.Invoke(this);
		}
	}
	
	/// <summary>
	/// Stores the target for StartState, which uses it when the Attack state reaches the head of
	/// the queue.
	/// </summary>
	private void OnPlayerAttacked(Player player, Enemy enemy, Vector3 point)
	{
		this.enemy = enemy;
		this.enemyPosition = point;
		
		AddState(State.Attack);
	}
}
