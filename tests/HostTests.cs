// Shared steps of the tests: each one starts a fresh game in the host's scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTests
{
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

	protected static Player player { get { return Player.Find(); } }
}
