/*
 * Spell shop: Show stores the offered scrolls and refreshes the spell views; clicking a spell
 * button pays its price, adds one scroll to the player and refreshes again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicGuildDialog : Dialog 
{
	public UIButton doneButton;
	public List<UIButton> spellButtons;
	public UISpellView[] spellViews;
	
	private MagicScroll[] scrolls;
	private Player player;
	
	void Start()
	{
		// Clicks and UpdateInfo both use player, so Start must run before Show.
		player = Player.Find();
		
		doneButton.onClicked += delegate {
			Close();
		};
		
		for (int i = 0; i < spellButtons.Count; i++) {
			spellButtons[i].onClicked += OnSpellButtonClicked;
		}
	}
	
	void OnSpellButtonClicked(UIButton button)
	{
		int index = spellButtons.IndexOf(button);
		
		// Buttons beyond the offered scrolls do nothing.
		if (index < scrolls.Length) {
			var scroll = scrolls[index];
			
			if (player.Payment(scroll.price)) {
				player.AddScroll(scroll.name, 1);
				
				UpdateInfo();
			}
			
		}
	}
	
	public void Show(MagicScroll[] scrolls)
	{
		this.scrolls = scrolls;
		
		UpdateInfo();
		Show();
	}
	
	void UpdateInfo()
	{
		// Views without a matching scroll are left as they were.
		for (int i = 0; i < spellViews.Length; i++) {
			if (i < scrolls.Length) {
				var spellView = spellViews[i];
				var scroll = scrolls[i];
				
				spellView.title = scroll.name;
				spellView.icon = scroll.icon;
				spellView.count = scroll.count;
				spellView.price = scroll.price;
				
				spellButtons[i].disable = !player.Payment(scroll.price, true);
			}
		}
	}
}
