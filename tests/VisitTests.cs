// Visiting the map's places: the town's contract, chests and the map piece, recruiting, the magic guild.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class VisitTests : HostTests
{
	/// <summary>
	/// Reads the disable flag on the UIButton at the path, for the assertions on refused or
	/// unaffordable actions.
	/// </summary>
	static bool Disabled(string path)
	{
		return GameHost.Find(path).GetComponent<UIButton>().disable;
	}

	/// <summary>Steps beside the barrack at 5,1, then onto it.</summary>
	List<string> ToBarrack()
	{
		// Coming from 4,2 also reopens the barrack when the hero already stands on 5,1, where a go
		// to his own cell would not trigger it.
		return Run("go 4 2", "go 5 1");
	}

	[Fact]
	public void TownOffersItsContract()
	{
		PastIntro();

		var shown = Run("go 8 3", "go 9 3");

		Assert.Contains("Wanted: Black Knight for stealing the king's horse. Last seen: Tintagel. Reward: 300.", shown);
		Run("tap townDialog/contractButton");
		Assert.Equal("Black Knight", player.contract);
		// Once the contract is taken, its button is disabled, so it cannot be taken twice.
		Assert.True(Disabled("townDialog/contractButton"));
	}

	[Fact]
	public void ChestsAndMapPieceAreTakenForGood()
	{
		PastIntro();
		var chests = InteractiveElement.FindAll<Chest>();

		Run("go 5 4", "go 6 4", "tap rewardDialog/doneButton", "go 9 8", "go 10 8", "tap rewardDialog/doneButton");
		var shown = Run("go 4 8", "go 4 9", "tap rewardDialog/doneButton");

		// Money starts at 500; only chests without a scroll add gold, and the chest that holds a
		// scroll gives the Curse scroll instead.
		Assert.Equal(500 + chests.Where(c => c.scroll == null).Sum(c => c.gold), player.money);
		Assert.Equal(1, player.GetScrollCount("Curse"));
		Assert.Contains("Grail Map", shown);
		Assert.NotEqual(0, player.grailMap);
		Application.LoadLevel("Map0");
		// After the reload, the emptied chest gives no reward and the hero can stand on its cell.
		Assert.DoesNotContain("Chest", Run("wait 1", "go 5 4", "go 6 4"));
		Assert.Contains("Hero at 6 4", Run("look"));
	}

	[Fact]
	public void TakesQueuedTogetherEachOpenTheirOwnChest()
	{
		PastIntro();
		var chests = InteractiveElement.FindAll<Chest>();

		// Acting on every chest at once queues their reward dialogs, and each tap closes one of
		// them.
		foreach (var chest in chests)
			chest.Act(player);
		Run("tap rewardDialog/doneButton", "tap rewardDialog/doneButton");

		Assert.Equal(500 + chests.Where(c => c.scroll == null).Sum(c => c.gold), player.money);
		Assert.Equal(1, player.GetScrollCount("Curse"));
	}

	[Fact]
	public void ScrollMapSavedWithFewerScrollsStillLoads()
	{
		var errors = new StringWriter();
		var standardError = Console.Error;
		Console.SetError(errors);
		// An empty saved array has fewer entries than the map needs; any error written during the
		// load goes to the swapped-in writer.
		PlayerPrefsX.SetStringArray("player.0.scroll.map", new string[0]);
		Application.LoadLevel("Map0");
		Run("wait 1");
		Console.SetError(standardError);

		// The stand-in, as the engine does, writes an exception thrown while the map loads there.
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void BarrackRecruitsTheChosenCount()
	{
		PastIntro();
		Assert.Contains("Recruit Archer", Run("go 5 1"));
		Run("tap infoDialog/doneButton");
		Assert.Contains("Archer", ToBarrack());

		// The highest count is 15 archers, taking the troop from 10 to 25, at 300 gold, which
		// leaves 200 of 500 and empties the barrack.
		var shown = Run("drag recruitDialog/slider recruitDialog/slider/label");
		Run("tap recruitDialog/recruitButton");

		Assert.Contains("300", shown);
		Assert.Equal(200, player.money);
		Assert.Equal(25, player.army.troops[1].count);
		Assert.Equal(0, InteractiveElement.Find<Barrack>("Barrack").population);
	}

	[Fact]
	public void GuildSellsScrolls()
	{
		PastIntro();
		Assert.Contains("Heal", Run("go 10 2", "go 11 1"));

		Run("tap magicGuildDialog/spellButton1");

		// The Heal scroll costs 100, taken from the starting 500.
		Assert.Equal(400, player.money);
		Assert.Equal(1, player.GetScrollCount("Heal"));
	}

	[Fact]
	public void RecruitDialogRefusesLowRankFullArmyAndNoUnits()
	{
		PastIntro();
		PlayerPrefs.SetInt("player.0.enemy.Tintagel.defeated", 1);
		Assert.Contains("Your rank is too low.", Run("go 15 8", "go 16 8"));
		Assert.True(Disabled("recruitDialog/recruitButton"));

		// Five troop entries without the archer type fill every slot, so a new troop type has
		// nowhere to go.
		PlayerPrefs.SetString("player.0.army", "0:20;2:5;3:5;4:5;5:5");
		Application.LoadLevel("Map0");
		Assert.Contains("No free slots", Run("wait 1", "go 4 2", "go 5 1"));
		Run("tap recruitDialog/exitButton");
		// A saved population of 0 makes the barrack report that it has no units.
		PlayerPrefs.SetInt("player.0.barrack.Barrack.population", 0);
		Assert.Contains("No avilable units", Run("go 5 1"));
	}

	[Fact]
	public void UnaffordableRecruitsAndScrollsAreDisabled()
	{
		PastIntro();
		PlayerPrefs.SetInt("player.0.money", 150);
		ToBarrack();
		Assert.False(Disabled("recruitDialog/recruitButton"));

		// At the highest count the price exceeds 150, so the button turns disabled and the tap
		// spends nothing.
		Run("drag recruitDialog/slider recruitDialog/slider/label", "tap recruitDialog/recruitButton");

		Assert.True(Disabled("recruitDialog/recruitButton"));
		Assert.Equal(150, player.money);
		PlayerPrefs.SetInt("player.0.money", 50);
		Run("tap recruitDialog/exitButton", "go 10 2", "go 11 1");
		// At 50 gold all three guild scroll buttons are disabled.
		Assert.True(Enumerable.Range(0, 3).All(i => Disabled("magicGuildDialog/spellButton" + i)));
	}
}
