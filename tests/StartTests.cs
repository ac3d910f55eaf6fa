/*
 * Checks a new game: the Camelot intro with the default army saved, then the HUD after the intro
 * closes, showing 1000 days, with the attack skill already set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : HostTests
{
	[Fact]
	public void NewGameShowsTheIntroThenTheHud()
	{
		Assert.Contains("Camelot", started);
		Assert.Equal("0:20;1:10;2:5", PlayerPrefs.GetString("player.0.army").Substring(0, 13));

		var shown = Run("tap capitalDialog/doneButton", "look");

		Assert.Contains("[UI/Root/HUD]", shown);
		Assert.Contains(shown, line => line.EndsWith("daysLabel: 1000 Days Left"));
		Assert.DoesNotContain("[UI/Root/capitalDialog]", shown);
		Assert.True(PlayerPrefs.GetInt("player.0.skill.attack.level") > 0);
	}
}
