/*
 * Walks the hero over Map0 with go commands and reads his place from the look output, along with
 * the turns, days and fog. Each step costs a turn, ten turns make a day and seven days make a
 * week. Reload loads the scene again and waits a second before looking, so the place and ship read
 * back come from the saved state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MapWalkTests : HostTests
{
	static int turns { get { return WorldTime.Find().turns; } }

	List<string> Reload()
	{
		Application.LoadLevel("Map0");
		return Run("wait 1", "look");
	}

	[Fact]
	public void HeroWalksAroundTheWallAndDaysPass()
	{
		PastIntro();
		Assert.False(FogOfWar.Find().IsVisible(new Vector3(10, 0, 5)));

		Assert.Contains("Hero at 10 5", Run("go 10 5", "look"));
		Assert.True(turns > 7, "straight through the wall would be 7 steps, took " + turns);
		var shown = Run("go 0 0", "look");

		Assert.Contains("Hero at 0 0", shown);
		// Both walks together pass two days, so 998 days remain and it is day 3.
		Assert.Contains("998 Days Left", shown);
		Assert.Contains("Day 3", shown);
		Assert.True(FogOfWar.Find().IsVisible(new Vector3(10, 0, 5)));
	}

	[Fact]
	public void ShipTakesTheHeroOverTheSeaAndLandsHim()
	{
		PastIntro();
		Assert.Contains("Hero at 6 11 aboard the ship", Run("go 6 10", "go 6 11", "look"));
		Assert.Contains("Hero at 15 12 aboard the ship", Run("go 15 12", "look"));
		Assert.Contains("Hero at 16 14", Run("go 16 14", "look"));
	}

	[Fact]
	public void TenTurnsADaySevenDaysAWeek()
	{
		PastIntro();
		var shown = Run("go 10 5", "go 0 0", "go 23 0", "go 0 0");
		// 67 turns falls on day 7; the three steps to 3,0 reach 70 turns, which starts a new week
		// with 993 days left.
		Assert.Equal(67, turns);
		Assert.Contains("Day 7", shown);

		shown = Run("go 3 0");

		Assert.Contains("993 Days Left", shown);
		Assert.Contains("Day 1", shown);
	}

	[Fact]
	public void WallSeaFarShoreDialogAndInfoScreenLeaveHimStanding()
	{
		// Before the intro is dismissed, go commands leave the hero where he is.
		Assert.Contains("Hero at 3 3", Run("go 5 5", "look"));
		PastIntro();
		Assert.Contains("Hero at 3 3", Run("go 7 5", "go 5 12", "go 3 15", "tap tab2", "go 4 3", "look"));
		// None of the refused moves cost a turn.
		Assert.Equal(0, turns);
	}

	[Fact]
	public void PlaceAndShipAreRestoredAfterASceneLoad()
	{
		PastIntro();
		Run("go 10 5");
		Assert.Contains("Hero at 10 5", Reload());

		Run("go 6 10", "go 6 11", "go 12 12");
		Assert.Contains("Hero at 12 12 aboard the ship", Reload());
		Assert.Contains("Hero at 12 14", Run("go 12 14", "look"));
	}
}
