/*
 * Creature stats panel. The Creature overload reads the damage range from the creature's attack
 * logic at its current morale and forwards every field to the detailed overload. That overload
 * fills the labels, colours damage and morale by the morale index, and shows the view directly
 * before raising onShowed. A second overload shows hit points alone and the count without a limit.
 * The optional dismiss button raises onDismissClicked.
 */
using UnityEngine;
using System;

public class CreatureInfoDialog : Dialog
{		
	public UIButton doneButton;	
	public UIButton dismissButton;
	public UIText titleLabel;
	public UIText damageLabel;
	public UIText healthLabel;
	public UIText speedLabel;
	public UIText moralLabel;
	public UIText feeLabel;
	public UIText specialLabel;
	public UIText countLabel;
	public UIView iconView;
	public UIIndicator racesIndicator;
	
	/// <summary>
	/// Indexed by morale, so morale must be 0, 1 or 2; any other value throws.
	/// </summary>
	private string[] morales = new string[]
	{
		"LOW", "MED", "HIGH"
	};
	
	/// <summary>
	/// Red, white and green tints matching the three morale names above.
	/// </summary>
	private Color[] colors = new Color[]
	{
		new Color(0.88f, 0.39f, 0.39f, 1),
		Color.white,
		new Color(0.39f, 0.88f, 0.39f, 1)
	};
	
	public event Action<CreatureInfoDialog> onDismissClicked;
	
	void Start ()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
		
		// The dismiss button is optional; a null reference leaves it unwired.
		if (dismissButton != null) {
			dismissButton.onClicked += delegate(UIButton a) {
				Dismiss();
			};
		}
	}

	public void Show(Creature creature)
	{		
		Show(creature.icon, creature.name, creature.special, 
			creature.attackLogic.GetMinDamage(creature.morale),
			creature.attackLogic.GetMaxDamage(creature.morale), 
			creature.health, creature.hitPoints,
			creature.speed, creature.morale, 
			creature.fee, creature.count, creature.limitCount, (int)creature.moraleGroup, false);
		
	}
	
	public void Show(Texture icon, string title, string special,
		float minDamage, float maxDamage,
		float health, float hitPoints, 
		int speed, int morale, int fee, int count, int limit, int race, bool disableDismiss = false)
	{
		titleLabel.text = title;
		damageLabel.color = colors[morale];
		damageLabel.text = string.Format("{0}-{1}", Mathf.RoundToInt(minDamage), Mathf.RoundToInt(maxDamage));
		// Shows health with hit points in brackets, each rounded; e.g. 12.6 and 20 give "13 (20)".
		healthLabel.text = string.Format("{0} ({1})", Mathf.RoundToInt(health), Mathf.RoundToInt(hitPoints));
		speedLabel.text = speed.ToString();
		feeLabel.text = fee.ToString();
		moralLabel.color = colors[morale];
		moralLabel.text = morales[morale];
		specialLabel.text = special;
		
		// A count of zero or less blanks the label; otherwise e.g. 3 with limit 10 shows "3/10".
		countLabel.text = (count > 0) ? string.Format("{0}/{1}", count, limit) : string.Empty;
		
		iconView.texture = icon;
		
		racesIndicator.SetState(race);
		
		if (dismissButton != null)
			dismissButton.disable = disableDismiss;
		
		view.show = true;
		
		OnShowed();
	}
	
	/// <summary>
	/// Variant without health or limit: the health label shows rounded hit points and the count
	/// label shows the count alone.
	/// </summary>
	public void Show(Texture icon, string title, string special,
		float minDamage, float maxDamage,
		float hitPoints, 
		int speed, int morale, int fee, int count,
		int race, bool disableDismiss = false)
	{
		titleLabel.text = title;
		damageLabel.color = colors[morale];
		damageLabel.text = string.Format("{0}-{1}", Mathf.RoundToInt(minDamage), Mathf.RoundToInt(maxDamage));
		healthLabel.text = Mathf.RoundToInt(hitPoints).ToString();
		speedLabel.text = speed.ToString();
		feeLabel.text = fee.ToString();
		moralLabel.color = colors[morale];
		moralLabel.text = morales[morale];
		specialLabel.text = special;
		
		countLabel.text = (count > 0) ? count.ToString() : string.Empty;
		
		iconView.texture = icon;
		
		racesIndicator.SetState(race);
		
		if (dismissButton != null)
			dismissButton.disable = disableDismiss;
		
		view.show = true;
		
		OnShowed();

	}
	
	public void Hide()
	{
		view.show = false;
	}
	
	void Dismiss()
	{
		if (onDismissClicked != null)
			onDismissClicked(this);	
	}
}
