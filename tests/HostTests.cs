// Shared steps of the tests: each one starts a fresh game in the host's scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTests
{
	protected const string CRYPT = "go 14 2|go 15 2";

	protected readonly GameHost host = new GameHost();
	protected readonly List<string> started;

	protected HostTests()
	{
		started = host.Start().ToList();
	}

	protected List<string> Run(params string[] commands)
	{
		return commands.SelectMany(host.Run).ToList();
	}

	/// <summary>Closes the intro, as a new player does first.</summary>
	protected void PastIntro()
	{
		Run("tap capitalDialog/doneButton");
	}

	protected static IEnumerable<Creature> Stacks(string faction)
	{
		return BattleScenario.Find().units.Cast<Creature>().Where(c => c.faction == faction).ToList();
	}

	/// <summary>Walks up to a castle or crypt and attacks it.</summary>
	protected void Attack(string place)
	{
		Run((place + "|tap attackDialog/attackButton|tap tipsDialog/doneButton").Split('|'));
	}

	/// <summary>Strikes down one side of the battle; returns what the map shows then.</summary>
	protected List<string> Beat(string faction = "Enemy")
	{
		foreach (var stack in Stacks(faction))
			stack.Hit(new Strike(DamageType.Magic, 100000), null);
		return Run("tap defenceButton", "wait 2", "look");
	}

	protected List<string> Fight(string place)
	{
		Attack(place);
		return Beat();
	}

	protected static Player player { get { return Player.Find(); } }
}
