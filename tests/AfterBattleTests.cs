// Into and out of battle: attack dialogs, gangs, and what a won, lost or surrendered battle leaves on the map.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AfterBattleTests : HostTests
{
	/// <summary>
	/// Two moves, the second onto the castle at 16 8. Fight(CASTLE) is used by two tests, and both
	/// set siegeWeapon first so that the move opens an attack rather than the refusal seen in the
	/// first test.
	/// </summary>
	const string CASTLE = "go 15 8|go 16 8";

	/// <summary>
	/// Looks the gang up again on every read. FindObjectOfType gives null when no live Gang
	/// remains, so the Null asserts check that the gang was destroyed or never spawned.
	/// </summary>
	static Gang gang { get { return (Gang)Object.FindObjectOfType(typeof(Gang)); } }

	[Fact]
	public void FortressShowsItsTroopsAndAttackLoadsItsArmy()
	{
		PastIntro();
		var shown = Run(CRYPT.Split('|'));
		var crypt = InteractiveElement.Find<Crypt>("Old Crypt");
		Assert.Contains("Old Crypt", shown);
		Assert.Contains(CreatureResource.GetCreatureByIndex(crypt.army.troops[0].type).name, shown);
		Assert.Contains("[UI/Root/HUD]", Run("tap attackDialog/cancelButton", "look"));

		Assert.Contains("You need a siege weapon to besiege a castle.", Run("go 15 8", "go 16 8"));
		player.siegeWeapon = true;
		// Packed before the attack, so the string can be compared with the army the battle loads
		// for the enemy.
		var army = InteractiveElement.Find<Castle>("Tintagel").army.Pack();
		Run("tap attackDialog/cancelButton", "go 16 8", "tap attackDialog/attackButton");

		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.True(BattleScenario.siege);
		// Equal packed strings show that the castle's troops become the enemy army unchanged.
		Assert.Equal(army, player.enemy.army.Pack());
	}

	[Fact]
	public void GangSpawnsNearTheHeroAndItsTraitorJoins()
	{
		PastIntro();
		((GangSpawner)Object.FindObjectOfType(typeof(GangSpawner))).gangPrefab.traitorChance = 1;
		// At 14 3 the gang has not spawned yet, and one step on at 15 3 it has. The rest of the
		// test relies on that step.
		Run("go 14 3");
		Assert.Null(gang);
		Run("go 15 3");
		var traitor = gang.traitor;
		// The total the joined stack must reach: the player's troops of the traitor's type plus
		// the traitor's count. For example, 20 of that type and a traitor of 4 must give a first
		// stack of 24, so joining merges into the existing stack.
		int count = player.army.troops.Where(t => t.type == traitor.type).Sum(t => t.count) + traitor.count;

		// The dialog text is matched literally, so any change to its wording fails this assert.
		Assert.Contains(traitor.size + " " + CreatureResource.GetCreatureByIndex(traitor.type).name + ", desires of greatest glory, wish to join your.", Run("go 18 3", "go 19 3"));
		Run("tap confirmDialog/okButton");

		Assert.Equal(count, player.army.troops.First(t => t.type == traitor.type).count);
		Assert.Null(gang);
		Assert.Contains("Hero at 19 3", Run("go 19 3", "look"));
	}

	[Fact]
	public void RefusedGangFightsAndPaysItsRewardAfterVictory()
	{
		PastIntro();
		((GangSpawner)Object.FindObjectOfType(typeof(GangSpawner))).gangPrefab.traitorChance = 1;
		Run("go 15 3");
		var army = gang.army.Pack();
		var traitor = gang.traitor;
		// Cancelling the traitor's offer starts the fight with the whole gang.
		Run("go 18 3", "go 19 3", "tap confirmDialog/cancelButton");

		Assert.Equal("Battle", Application.loadedLevelName);
		// The traitor fights on the enemy side at its full count. The battle army differs from the
		// gang's packed army, so the battle does not load the gang's troops unchanged.
		Assert.Equal(traitor.count, player.enemy.army.troops.First(t => t.type == traitor.type).count);
		Assert.Equal(2, player.enemy.magicPower);
		Assert.NotEqual(army, player.enemy.army.Pack());
		Run("tap tipsDialog/doneButton");
		Assert.Contains("  UI/Root/rewardDialog/dialogType/Reward/rewardView/goldLabel: 200", Beat());
		Run("tap rewardDialog/doneButton");

		// The reward tests agree on a starting purse of 500: 500 + 200 = 700 here, 500 + 800 =
		// 1300 and 500 + 500 = 1000 below.
		Assert.Equal(700, player.money);
		// Reloading the map after the victory checks that a defeated gang does not spawn again.
		Application.LoadLevel("Map0");
		Run("wait 1");
		Assert.Null(gang);
	}

	[Fact]
	public void CapturedCastlePaysRewardAndContractThenOpensItsBarrack()
	{
		PastIntro();
		player.siegeWeapon = true;
		player.contract = "Black Knight";

		var shown = Fight(CASTLE);

		Assert.Contains("  UI/Root/congratulationDialog/type/ContractAndPromotion/infoLabel: Black Knight was captured.", shown);
		// The castle pays 800 when it is the player's contract and 500 otherwise (see the last
		// test). The extra 300 is the contract bonus.
		Assert.Contains("  UI/Root/congratulationDialog/rewardLabel: 800", shown);
		Run("tap congratulationDialog/doneButton", "tap newRankDialog/doneButton");
		Assert.Equal(1300, player.money);
		Assert.Equal(1, player.castles);
		Assert.True(Contract.Find("Black Knight").completed);
		// Once the castle is taken, moving onto it opens recruiting instead of an attack.
		Assert.Contains("[UI/Root/recruitDialog]", Run("go 16 8", "look"));
	}

	[Fact]
	public void CryptGivesItsArtifactOrElseAMapPiece()
	{
		PastIntro();
		Assert.Contains("Sword", Fight(CRYPT));
		Run("tap rewardDialog/doneButton");
		Assert.True(player.GetArtifact(ArtifactType.Sword));
		Assert.Contains("[UI/Root/recruitDialog]", Run("go 15 2", "look"));

		Run("tap recruitDialog/exitButton");

		// A second crypt at 1 9 gives a Grail Map piece instead of an artifact.
		Assert.Contains("Grail Map", Fight("go 1 8|go 1 9"));
		Run("tap rewardDialog/doneButton");
		Assert.NotEqual(0, player.grailMap);
	}

	[Fact]
	public void SurrenderKeepsArmyAndTimeDefeatLeavesPeasantsAndCostsAWeek()
	{
		PastIntro();
		player.siegeWeapon = true;
		var army = player.army.Pack();
		Attack(CRYPT);

		// Surrender sends the hero back to 3 3 the same day and keeps both the army and the siege
		// weapon.
		var shown = Run("tap surrenderButton", "tap surrenderDialog/okButton", "look");

		Assert.Contains("Hero at 3 3", shown);
		Assert.Contains("The battle is lost. Your hero returns to the capital.", shown);
		Run("tap defeatDialog/doneButton");
		Assert.Equal(army, player.army.Pack());
		Assert.True(player.siegeWeapon);
		Assert.Equal(1, WorldTime.Find().days);

		Attack(CRYPT);
		// Losing by time costs a week, leaves only the peasant army, takes the siege weapon and
		// clears the player state.
		Assert.Contains("[UI/Root/defeatDialog]", Beat("Player"));
		int days = WorldTime.Find().days;
		Run("tap defeatDialog/doneButton");
		Assert.Equal(days + 7, WorldTime.Find().days);

		Assert.Equal(Army.peasants.Pack(), player.army.Pack());
		Assert.False(player.siegeWeapon);
		Assert.Equal(Player.State.None, player.state);
	}

	[Fact]
	public void VictoryAddsExperienceRanksUpAndRaisesTheDead()
	{
		PastIntro();
		var skills = player.skillsController;
		skills.AddPlayerSkill(skills.GetSkillByType(PlayerSkill.Type.Necromancy));
		PlayerPrefs.SetInt("battle.tips", 1);
		// An army string is type:count. Type 3 shows as Wolf in the battle tests, so this is 30
		// wolves.
		player.LoadBattle(new Enemy(Enemy.Type.Gang, "gang0", 1, new Army("3:30")));
		Run("wait 3");
		Beat();
		Run("tap rewardDialog/doneButton");

		// 30 wolves at 15 experience each gives 450, which is counted as both experience and
		// score.
		Assert.Equal(30 * 15, player.exp);
		Assert.Equal(30 * 15, player.score);
		// Necromancy raises 3 of type 4, which the battle tests show as Skeleton, from the 30
		// fallen wolves.
		Assert.Equal(3, player.army.troops.First(t => t.type == 4).count);
		Assert.Contains("[UI/Root/newRankDialog]", Run("look"));
	}

	[Fact]
	public void ContractBonusOnlyForThePlayersContract()
	{
		PastIntro();
		player.siegeWeapon = true;
		player.contract = "Red Knight";

		Assert.Contains("  UI/Root/congratulationDialog/rewardLabel: 500", Fight(CASTLE));
		Run("tap congratulationDialog/doneButton");

		Assert.Equal(1000, player.money);
		Assert.False(Contract.Find("Black Knight").completed);
	}
}
