// Weekly pay, desertion, ranks and skills.
using System.Linq;
using UnityEngine;
using Xunit;

public class RankTests : HostTests
{
	static PlayerSkillsController skills { get { return player.skillsController; } }

	/// <summary>
	/// 70 turns is one week, which sets off the weekly pay and report.
	/// </summary>
	static void NextWeek()
	{
		WorldTime.Find().NextTurn(70);
	}

	[Fact]
	public void WeekPaysSalaryLessFeesAndReports()
	{
		PastIntro();
		skills.AddPlayerSkill(skills.GetSkillByType(PlayerSkill.Type.Estates));
		NextWeek();

		var shown = Run("wait 0.1");

		// The report lines that follow the Week #1 heading end in a net of 100, which raises the
		// starting 500 to 600.
		Assert.Equal(new[] { "Week #1", "200", "0", "-100", "100" }, shown.SkipWhile(line => line != "Week #1"));
		Assert.Equal(600, player.money);
	}

	[Fact]
	public void UnpaidTroopsLeaveMostCostlyFirstAndOnlyAsManyAsNeeded()
	{
		PastIntro();
		PlayerPrefs.SetInt("player.0.money", 0);
		// Twenty more archers make 30, and removing three knights leaves two, so the fees exceed
		// the salary.
		player.army.AddCreature(1, 20);
		player.army.RemoveCreature(2, 3);
		NextWeek();

		var shown = Run("wait 0.1");

		// Fees 20 + 90 + 20 against a salary of 100: the 2 knights (20) leave, then 4 archers (12).
		Assert.Contains("You don't have enough money to pay your army. Some troops left your army.", shown);
		Assert.Equal("0:20;1:26;2:0", player.army.Pack().Substring(0, 13));
		Assert.Equal(0, player.money);
	}

	[Fact]
	public void NewRankOffersTwoSkillsAndRaisesTheChosenOne()
	{
		PastIntro();
		player.AddExperience(150);
		var shown = Run("wait 0.1");
		Assert.Contains("King admires your bravery and promotes you to Squire. Your salary is increased to 150 gold per week.", shown);

		// The offered skill is found by its title label, so its level can be compared after it is
		// chosen.
		var title = GameHost.Find("choice/skill1/view/titleLabel").GetComponent<UIText>().text;
		var skill = skills.skills.First(s => s.name == title);
		int level = skill.level;
		Run("tap choice/skill1", "tap newRankDialog/doneButton");

		Assert.Equal(level + 1, skill.level);
		Assert.Contains(skill, skills.GetSkillSlots());
		Assert.Contains("[UI/Root/HUD]", Run("look"));
	}

	[Fact]
	public void RankPointsComeFromTheDefaultsAndTheFiguresFollowTheSkills()
	{
		PastIntro();
		// A new game starts with two skill points.
		Assert.Equal(2, skills.GetSkillPoints());
		// The experience is written to prefs and read back when the scene loads again.
		PlayerPrefs.SetInt("player.0.exp", 500);

		Application.LoadLevel("Map0");
		Run("wait 1");

		// Rank 2 and two main skills make 4 points: the defaults, defence and sorcery, take the free slots.
		Assert.Equal(4, skills.GetSkillPoints());
		Assert.Equal(new[] { 1, 1, 1 }, new[] { player.attack, player.armor, player.morale });
		Assert.Equal(3f, player.magic);
		var estates = skills.GetSkillByType(PlayerSkill.Type.Estates);
		skills.AddPlayerSkill(estates);
		skills.AddPlayerSkill(skills.GetSkillByType(PlayerSkill.Type.Sorcery));
		// Adding Estates here leaves it at level 0, while adding Sorcery, one of the defaults
		// already in a slot, lifts magic from 3 to 4.
		Assert.Equal(0, estates.level);
		Assert.Equal(4f, player.magic);
	}

	[Fact]
	public void KnowledgeGrantsScrollsEachWeek()
	{
		PastIntro();
		var knowledge = skills.GetSkillByType(PlayerSkill.Type.Knowledge);
		skills.AddPlayerSkill(knowledge);
		// Knowledge is added twice, and one week later the player holds two scrolls.
		skills.AddPlayerSkill(knowledge);

		NextWeek();

		Assert.Equal(2, MagicController.Find().GetPlayerScrolls().Count);
	}
}
