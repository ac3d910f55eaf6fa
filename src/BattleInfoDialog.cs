/*
 * A dialog that shows the battle's round and, for each side, one line per living creature stack;
 * its done button closes it. Show fills the labels from the battle before opening the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The state of the battle: the round and the living stacks of each side.
/// </summary>
public class BattleInfoDialog : Dialog
{
	private const string ROUND = "Round {0}";
	private const string STACK = "{0} {1}/{2}";

	public UIButton doneButton;
	public UIText roundLabel;
	public UIText attackersLabel;
	public UIText defendersLabel;

	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}

	public void Show(BattleScenario battle)
	{
		roundLabel.text = string.Format(ROUND, battle.turn.session);
		attackersLabel.text = GetStacks(battle, battle.sideA.faction);
		defendersLabel.text = GetStacks(battle, battle.sideB.faction);

		Show();
	}

	static string GetStacks(BattleScenario battle, string faction)
	{
		var stacks = new List<string>();
		foreach (var unit in battle.units) {
			var creature = unit as Creature;
			if (creature != null && creature.alive && creature.faction == faction)
				stacks.Add(string.Format(STACK, creature.name, creature.count, creature.limitCount));
		}
		return string.Join("\n", stacks.ToArray());
	}
}
