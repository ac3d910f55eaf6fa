using UnityEngine;

/// <summary>
/// A slot with a creature's name, count and icon. An empty slot has blank labels and cannot be
/// dragged.
/// </summary>
public class CreatureInfo : UIInteractiveSlot {

	public UIText nameLabel;
	public UIText countLabel;
	public UIView iconView;

	public void SetCreature (string name, int count, Texture icon){
		SetCreature(name, count.ToString(), icon);
	}

	/// <summary>
	/// count is a number or an army-size word; a null name empties the slot.
	/// </summary>
	public void SetCreature (string name, string count, Texture icon){
		nameLabel.text = name ?? string.Empty;
		countLabel.text = name != null ? count : string.Empty;
		iconView.texture = icon;
		modifiable = name != null;
	}

	/// <summary>
	/// Null empties the slot.
	/// </summary>
	public void SetCreature (Creature creature){
		if (creature == null) SetCreature(null, null, null);
		else SetCreature(creature.name, creature.count, creature.icon);
	}
}
