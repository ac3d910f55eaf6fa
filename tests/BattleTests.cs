// The battle: both armies, turns by initiative, the enemy's moves, the player's taps, magic, surrender and the end.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : HostTests
{
	/// <summary>
	/// One defence tap for each of the player's three stacks (Peasant, Archer and Knight) ends the
	/// session.
	/// </summary>
	static readonly string[] endSession = { "tap defenceButton", "tap defenceButton", "tap defenceButton" };

	/// <summary>Stores the enemy as the map does and loads the battle, its tips already seen.</summary>
	List<string> Battle(string army, Enemy.Type type = Enemy.Type.Gang, int magicPower = 0)
	{
		if (!player.intro)
			PastIntro();
		PlayerPrefs.SetInt("battle.tips", 1);
		player.LoadBattle(new Enemy(type, "foe", 1, new Army(army), magicPower));
		return Run("wait 3", "look");
	}

	/// <summary>
	/// Returns the first unit matching faction and name, so it assumes each name appears once per
	/// side.
	/// </summary>
	static Creature Stack(string faction, string name)
	{
		return BattleScenario.Find().units.Cast<Creature>().First(c => c.faction == faction && c.name == name);
	}

	static string active { get { return BattleScenario.Find().activeUnit.name; } }

	[Fact]
	public void CryptAttackFieldsBothArmiesAndTipsShowOnlyOnce()
	{
		PastIntro();
		var shown = Run("go 14 2", "go 15 2", "tap attackDialog/attackButton", "look");

		Assert.Contains("[UI/Root/tipsDialog]", shown);
		Assert.DoesNotContain("[UI/Root/BattleHUD]", shown);
		Assert.Contains("Player Knight x5 at 0 2", shown);
		foreach (var troop in player.enemy.army.troops.Where(t => t.count > 0))
			Assert.Contains(shown, l => l.StartsWith("Enemy " + CreatureResource.GetCreatureByIndex(troop.type).name + " x" + troop.count));
		Assert.Contains("[UI/Root/BattleHUD]", Run("tap tipsDialog/doneButton", "look"));

		Application.LoadLevel("Battle");
		// The battle.tips flag was saved when the tips dialog was dismissed, so reloading the
		// battle goes straight to the HUD.
		shown = Run("wait 1", "look");
		Assert.Contains("[UI/Root/BattleHUD]", shown);
		Assert.DoesNotContain("[UI/Root/tipsDialog]", shown);
	}

	[Fact]
	public void EnemyMovesToTheNearestStackAndStrikesIt()
	{
		Assert.Contains("Enemy Wolf x6 at 5 0", Battle("3:6"));
		// After one session the wolves stand 4 columns closer, next to the player's stacks. After
		// the second session they have struck the peasants.
		Assert.Contains("Enemy Wolf x6 at 1 0", Run(endSession).Concat(Run("look")));

		Run(endSession);

		Assert.True(Stack("Player", "Peasant").count < 20);
	}

	[Fact]
	public void TapsMoveDefendStrikeAndShowCreatureInfo()
	{
		Battle("4:10");

		// Knights act first, so this tap moves them. Peasants then act, Archers after the defence
		// tap, and Archers strike the skeletons at 9 0 from range.
		var shown = Run("go 1 2", "look");
		Assert.Contains("Player Knight x5 at 1 2", shown);
		Assert.Contains("Player Peasant x20 at 0 0, to act", shown);
		Assert.Contains("Player Archer x10 at 0 1, to act", Run("tap defenceButton", "look"));
		Assert.True(Stack("Player", "Peasant").defending);
		Run("go 9 0");
		Assert.True(Stack("Enemy", "Skeleton").count < 10);
		Assert.Equal("Knight", active);

		// Tapping the active stack's own cell opens its info dialog and does not move it. The
		// position stays at 1 0 2.
		shown = Run("go 1 2", "look");

		Assert.Contains("[UI/Root/creatureInfoDialog]", shown);
		Assert.Contains("5/5", shown);
		Assert.Equal(new Vector3(1, 0, 2), Stack("Player", "Knight").position);
	}

	[Fact]
	public void ScrollIsCastOnceASessionAndUsedUp()
	{
		PastIntro();
		player.AddScroll("Fireball", 2);
		Battle("4:10");

		var shown = Run("tap magicButton", "look");
		Assert.Contains("  UI/Root/magicScreenDialog/pageView/scroll0/countLabel: 2", shown);
		Run("tap scroll0", "go 9 0");

		// A skeleton has 8 health (see the strike test), so 10 skeletons hold 80. Seven left means
		// the fireball took at least 24 and under 32.
		Assert.Equal(7, Stack("Enemy", "Skeleton").count);
		Assert.Equal(1, player.GetScrollCount("Fireball"));
		Assert.Equal("Knight", active);
		// A second cast in the same session does not open the magic screen. It opens again once
		// endSession has passed.
		Assert.DoesNotContain("[UI/Root/magicScreenDialog]", Run("tap magicButton", "look"));
		Assert.Contains("[UI/Root/magicScreenDialog]", Run(endSession).Concat(Run("tap magicButton", "look")));
	}

	[Fact]
	public void SurrenderAsksThenReturnsToTheMap()
	{
		Battle("4:10");

		Assert.Contains("[UI/Root/BattleHUD]", Run("tap surrenderButton", "tap surrenderDialog/cancelButton", "look"));
		// Escape brings up the same surrender dialog, and OK there ends the battle as a surrender.
		Run("key escape", "tap surrenderDialog/okButton");

		Assert.Equal(Player.State.Surrender, player.state);
		Assert.Equal("Map0", Application.loadedLevelName);
	}

	[Fact]
	public void VictoryKeepsLossesAndExperienceDefeatLeavesPeasants()
	{
		Battle("0:2");
		// 9 magic damage thins the peasants before the fight. The saved army, 20 peasants down to
		// 17, keeps the battle's losses.
		Stack("Player", "Peasant").Hit(new Strike(DamageType.Magic, 9), null);

		Run("tap defenceButton", "tap defenceButton", "go 9 0");

		Assert.Equal(Player.State.Victory, player.state);
		Assert.Equal(6, player.battleExp);
		// Thirteen characters cover exactly the three stacks, so anything saved after them is
		// ignored.
		Assert.Equal("0:17;1:10;2:5", PlayerPrefs.GetString("player.0.army").Substring(0, 13));
		Assert.Equal(1, PlayerPrefs.GetInt("player.0.enemy.foe.defeated"));

		// A single archer cannot hold off six wolves, so two sessions of defending end in defeat.
		PlayerPrefs.SetString("player.0.army", "1:1");
		Battle("3:6");
		Run(endSession.Concat(endSession).ToArray());

		Assert.Equal(Player.State.Defeat, player.state);
		Assert.Equal(Army.peasants.Pack(), PlayerPrefs.GetString("player.0.army"));
	}

	[Fact]
	public void UnitsActByInitiativeEachSessionAndTheCatapultFirst()
	{
		Battle("0:1");
		var order = new List<string> { active };
		for (int i = 0; i < 3; i++)
		{
			Run("tap defenceButton");
			order.Add(active);
		}

		// Knight, Peasant and Archer act in that order, then the Knight opens session 2.
		Assert.Equal(new[] { "Knight", "Peasant", "Archer", "Knight" }, order);
		Assert.Equal(2, BattleScenario.Find().turn.session);

		var shown = Battle("0:10", Enemy.Type.Castle);

		Assert.Contains("Enemy Peasant x4 at 9 0", shown);
		Assert.Equal("Knight", active);
	}

	[Fact]
	public void StrikeTakesWholeCreaturesAndDefenceHalvesIt()
	{
		Battle("4:10");
		var stack = Stack("Enemy", "Skeleton");

		stack.Hit(new Strike(DamageType.Magic, 20), null);
		// Skeleton health is 8: 80 - 20 = 60 leaves 7 whole creatures and 4 on the top one, shown
		// as count 8, health 4. Defending halves 8 to 4, which empties the top one: count 7,
		// health 8.
		Assert.Equal(new[] { 8f, 4f }, new[] { stack.count, stack.health });
		stack.defending = true;
		stack.Hit(new Strike(DamageType.Magic, 8), null);
		Assert.Equal(new[] { 7f, 8f }, new[] { stack.count, stack.health });
		var knights = Stack("Player", "Knight");
		var strike = knights.attackLogic.GetStrike(knights);
		// A stack's strike stays between count times the morale-adjusted minimum and maximum
		// damage, here 5 knights.
		Assert.InRange(strike.damage, 5 * knights.attackLogic.GetMinDamage(knights.morale), 5 * knights.attackLogic.GetMaxDamage(knights.morale));

		stack.Hit(new Strike(DamageType.Magic, 200), null);

		Assert.False(stack.alive);
		// A dead stack frees its block and drops out of the look listing.
		Assert.Null(stack.block.unit);
		Assert.DoesNotContain(Run("look"), l => l.StartsWith("Enemy"));
	}

	[Fact]
	public void ResistanceStopsDamageAndCursesButNotHelp()
	{
		PastIntro();
		player.AddScroll("Fireball", 1);
		player.AddScroll("Haste", 1);
		Battle("4:10");
		Stack("Enemy", "Skeleton").resistance = 1;
		var knights = Stack("Player", "Knight");
		knights.resistance = 1;

		Run("tap magicButton", "tap scroll0", "go 9 0");
		// Resistance blocks the fireball, so 10 skeletons remain, yet the scroll is still spent.
		Assert.Equal(10, Stack("Enemy", "Skeleton").count);
		Assert.Equal(0, player.GetScrollCount("Fireball"));
		Run(endSession);
		// With Fireball used up, scroll0 now stands for Haste, which takes effect on the resistant
		// knights.
		Run("tap magicButton", "tap scroll0", "go 0 2");

		Assert.Equal(5, knights.speed);
	}

	[Fact]
	public void EnemyWithMagicPowerCastsOnceASessionWithoutUsingUpScrolls()
	{
		PastIntro();
		player.AddScroll("Fireball", 1);
		PlayerPrefs.SetString("player.0.army", "2:5");
		Battle("4:1", Enemy.Type.Gang, 2);
		var magic = MagicController.Find();
		// Only the first scroll is left for the enemy, so any enemy cast is that one.
		magic.scrolls = magic.scrolls.Take(1).ToArray();
		var knights = Stack("Player", "Knight");
		knights.resistance = 1;

		Run("tap defenceButton");
		// Resistance stops the first enemy cast, so the knights stay at 5 and 35.
		Assert.Equal(new[] { 5f, 35f }, new[] { knights.count, knights.health });
		knights.resistance = 0;
		Run("tap defenceButton");

		// One fireball of power 2 on defending knights: (30 + 2 * 5) / 2.
		Assert.Equal(new[] { 5f, 15f }, new[] { knights.count, knights.health });
		Assert.Contains("Enemy Skeleton x1 at 5 0", Run("look"));
		// The enemy's casts do not draw on the player's scroll count.
		Assert.Equal(1, player.GetScrollCount("Fireball"));
	}

	[Fact]
	public void HealRaisesTheFallenAndDispelDropsOnlyCurses()
	{
		PastIntro();
		player.AddScroll("Heal", 1);
		player.AddScroll("Dispel", 1);
		Battle("0:1");
		var knights = Stack("Player", "Knight");
		knights.Hit(new Strike(DamageType.Magic, 50), null);
		var magic = MagicController.Find().scrolls;
		knights.AddBuff(((BuffMagicScroll)magic[2]).buff);
		knights.AddBuff(((BuffMagicScroll)magic[3]).buff);

		Run("tap magicButton", "tap scroll0", "go 0 2");
		Assert.Equal(5, knights.count);
		Run(endSession);
		// With Heal used up, scroll0 now stands for Dispel, as with Fireball and Haste above.
		Run("tap magicButton", "tap scroll0", "go 0 2");

		// Of the two buffs, only Haste survives Dispel, and attack returns to the player's value.
		Assert.Equal(new[] { "Haste" }, knights.buffs.Select(b => b.name));
		Assert.Equal(player.attack, knights.attack);
	}
}
