using UnityEngine;
using System;

/// <summary>
/// The enemy troops of a castle or crypt; attack raises onApplied, cancel closes. A castle needs
/// the siege weapon.
/// </summary>
public class AttackDialog : Dialog
{
	private const string CASTLE_FORMAT = "Castle {0}";
	private const string NO_SIEGE_WEAPON = "You need a siege weapon to besiege a castle.";

	public UIButton attackButton;
	public UIButton cancelButton;
	public UIText titleLabel;
	public UIText infoLabel;
	public CreatureInfo[] creatureInfos;

	/// <summary>
	/// Its listeners are dropped after each use: PlayerController adds one on every show and never
	/// removes it.
	/// </summary>
	public event Action<AttackDialog> onApplied;

	void Start()
	{
		cancelButton.onClicked += delegate(UIButton a) {
			Close();
		};

		attackButton.onClicked += delegate(UIButton a) {
			Action<AttackDialog> applied = onApplied;
			onApplied = null;

			if (applied != null)
				applied(this);
		};
	}

	public void Show(Castle castle, bool siegeWeapon)
	{
		Show(string.Format(CASTLE_FORMAT, castle.name), castle.army, siegeWeapon ? string.Empty : NO_SIEGE_WEAPON);
	}

	public void Show(Crypt crypt)
	{
		Show(crypt.name, crypt.army, string.Empty);
	}

	public override void Close()
	{
		onApplied = null;

		base.Close();
	}

	/// <summary>
	/// Troops are told by army-size words; any info text is a reason not to attack.
	/// </summary>
	void Show(string title, Army army, string info)
	{
		titleLabel.text = title;
		infoLabel.text = info;

		for (int i = 0; i < creatureInfos.Length; i++) {
			Army.Troop troop = army.troops[i];

			if (troop.count > 0) {
				Creature creature = CreatureResource.GetCreatureByIndex(troop.type);

				creatureInfos[i].SetCreature(creature.name, troop.size, creature.icon);
			} else {
				creatureInfos[i].SetCreature(null);
			}
		}

		Show();

		attackButton.disable = info.Length > 0;
	}
}
