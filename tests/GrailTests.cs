// The grail quest: map pieces, digging, finding the grail and running out of days.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GrailTests : HostTests
{
	/// <summary>
	/// Prompt shown by the skip button before a dig; Dig answers it by tapping OK in the confirm
	/// dialog.
	/// </summary>
	const string ASK = "Do you really want to spend a week digging the grail in this area?";
	/// <summary>
	/// Prefix of the HUD puzzle line in the look output, so assertions can match the piece count
	/// that follows it.
	/// </summary>
	const string PUZZLE = "  UI/Root/HUD/screen/grailMap/puzzle: ";

	/// <summary>
	/// Digs where the hero stands: the skip button asks, OK confirms, and every line shown by both
	/// taps is returned.
	/// </summary>
	List<string> Dig()
	{
		return Run("tap skipButton", "tap confirmDialog/okButton");
	}

	[Fact]
	public void LastMapPieceCompletesTheMapAndOpensIt()
	{
		PastIntro();
		// Setting bits 0 to 23 marks 24 of the 25 pieces as found, so the piece picked up at 4,9
		// must be the last one.
		PlayerPrefs.SetInt("player.0.grail", (1 << 24) - 1);
		Assert.Contains(PUZZLE + "24 of 25 pieces uncovered", Run("tap tab3", "look"));

		var shown = Run("tap grailMap/doneButton", "go 4 8", "go 4 9", "tap rewardDialog/doneButton", "look");

		Assert.Contains(PUZZLE + "25 of 25 pieces uncovered", shown);
	}

	[Fact]
	public void AMissCostsAWeekAndDugCellsOutlastLeavingTheMap()
	{
		PastIntro();
		Assert.Contains(ASK, Run("tap skipButton"));
		Assert.Contains("You've found nothing interesting in this area.", Run("tap confirmDialog/okButton"));
		// A miss moves the clock from zero by one week, which is 70 turns at ten a day.
		Assert.Equal(70, WorldTime.Find().turns);

		Run("tap messageDialog/doneButton");
		Engine.Pause(true);
		// The reload shows that the dug cell is read back after a scene load.
		Application.LoadLevel("Map0");

		Assert.Contains("You've already dug in this location.", Run("wait 1", "tap skipButton"));
	}

	[Fact]
	public void DiggingOnTheGrailWinsWithTheScoreEarnedAndStoresAHighscore()
	{
		PastIntro();
		Fight(CRYPT);
		Run("tap rewardDialog/doneButton");
		var grail = WorldScenario.Find<GrailScenario>().grail.position;
		Run("go " + grail.x + " " + grail.z);

		var shown = Dig();

		Assert.Contains("Victory", shown);
		Assert.Contains("Your score : 133", shown);
		Assert.Single(PlayerPrefsX.GetStringArray("highscores"));
		Assert.Contains("the scene 'MainMenu' is not part of these files", Run("tap finalDialog/doneButton"));
	}

	[Fact]
	public void RunningOutOfDaysIsGameOver()
	{
		PastIntro();
		// 9940 of the 10000 turns in 1000 days leaves 60 turns, six days, and a dig costs 70, so
		// it runs past the end.
		WorldTime.Find().NextTurn(9940);
		Assert.Contains("6 Days Left", Run("wait 1"));

		Assert.Contains("Game Over", Dig());
	}

	[Fact]
	public void LastFreePieceIsHeldBackFromRandomPicks()
	{
		PastIntro();
		player.AddGrailMapPieces(30);

		// Thirty pieces still leave the 25th bit clear, and with the map incomplete there is no
		// puzzle line in the look output.
		Assert.Equal((1 << 24) - 1, player.grailMap);
		Assert.DoesNotContain(Run("look"), line => line.StartsWith(PUZZLE));
	}

	[Fact]
	public void DigIsRefusedOnlyInADugCellAndAtSea()
	{
		PastIntro();
		Dig();
		var scenario = WorldScenario.Find<GrailScenario>();

		// The point 3.3,2.8 falls in the cell at the start, which was just dug, so a whole cell is
		// refused and not just an exact point.
		Assert.False(scenario.CheckPoint(new Vector3(3.3f, 0, 2.8f)));
		Assert.True(scenario.CheckPoint(new Vector3(3, 0, 4)));
		// At 6,11 the hero is aboard the ship, so this dig hits the water refusal.
		Assert.Contains("You can't digging in the water.", Run("tap messageDialog/doneButton", "go 6 10", "go 6 11", "tap skipButton"));
	}
}
