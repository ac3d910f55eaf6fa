/*
 * Barrack recruitment dialog: Show stores the barrack and opens the dialog, ViewDidAppear fills in
 * the creature stats, and UpdateInfo decides whether recruiting is possible. The slider picks how
 * many units to buy and updates the price and the recruit button. Recruiting pays, takes units
 * from the barrack, adds them to the player and refreshes.
 */
using UnityEngine;

public class RecruitDialog : Dialog
{
	private const string REQUIRE_RANK = "Your rank is too low.";
	private const string NO_FREE_SLOTS = "No free slots";
	private const string LOW_POPULATION = "No avilable units";
	
	public UIButton recruitButton;
	public UIButton exitButton;

	public UIText titleLabel;
	public UIText speedLabel;
	public UIText healthLabel;	
	public UIText damageLabel;
	public UIText feeLabel;
	public UIText specialLabel;

	public UISlider slider;
	
	public UIElement info;
	
	public UIView iconView;
	public UIText infoLabel;
	
	public UIText priceLabel;
	public UIText populationLabel;
	public UIIndicator raceIndicator;
	
	private Barrack barrack;
	private Player player;
	
	private static RecruitDialog recruitScreenReference;
	
	/// <summary>
	/// Finds the dialog once and caches it in a static field for later calls.
	/// </summary>
	public static RecruitDialog Find()
	{
		if (recruitScreenReference == null) {
			recruitScreenReference = UIController.Find<RecruitDialog>();
		}
			
		return recruitScreenReference;
	}

	void Start()
	{	
		slider.onValueUpdated += OnSliderValueUpdated;
		
		exitButton.onClicked += delegate(UIButton a) {
			Close();
		};
		
		recruitButton.onClicked += OnRecruitButtonClicked;
		
		player = Player.Find();
	}
	
	void OnRecruitButtonClicked(UIButton button)
	{
		var value = slider.currentValue;
		
		// Total cost is the count times the unit price, e.g. 4 units at 25 cost 100.
		if (player.Payment(value * barrack.price))
		{			
			barrack.Recruit(value);
			player.AddCreature(barrack.type, value);
			
			UpdateInfo();
		}
	}
	
	void OnSliderValueUpdated(UISlider slider, int value, bool animated)
	{
		priceLabel.text = (barrack.price * value).ToString();
		
		recruitButton.disable = !player.Payment(value * barrack.price, true);
	}
	
	public void Show(Barrack barrack)
	{
		this.barrack = barrack;
		
		Show();
	}
	
	public override void ViewDidAppear ()
	{
		if (barrack != null) {
			iconView.texture = barrack.icon;
			titleLabel.text = barrack.title;
			damageLabel.text = barrack.damage;
			healthLabel.text = barrack.hitPoints;
			speedLabel.text = barrack.speed;
			feeLabel.text = barrack.fee;
			specialLabel.text = barrack.special;
			raceIndicator.SetState(barrack.race);
			
			UpdateInfo();
		}
	}
	
	void UpdateInfo()
	{
		if (barrack != null) {
			
			populationLabel.text = barrack.population.ToString();
			// Shows the price of one unit, matching the slider reset to 1 below.
			priceLabel.text = barrack.price.ToString();
				
			// Checks run in order: rank, then population, then player.CheckCreature; the slider
			// appears only when all pass, otherwise a message explains which one failed.
			if (barrack.rank > player.rank) {
				recruitButton.disable = true;
				
				slider.show = false;
				
				info.show = true;
				infoLabel.text = REQUIRE_RANK;
			} else if (barrack.population <= 0) {
				recruitButton.disable = true;
				
				slider.show = false;
				
				info.show = true;
				infoLabel.text = LOW_POPULATION;
			} else if (player.CheckCreature(barrack.type)) {				
				info.show = false;
				slider.show = true;
				
				slider.minValue = 1;
				slider.maxValue = barrack.population;
				
				// Resets to one unit on every refresh, including after a purchase.
				slider.SetValue(1, false);
				
				// With a single unit there is nothing to choose, so the slider is disabled.
				slider.disable = (barrack.population < 2);
					
				recruitButton.disable = !player.Payment(slider.currentValue * barrack.price, true);
			} else {
				recruitButton.disable = true;
				
				slider.show = false;
				
				info.show = true;
				infoLabel.text = NO_FREE_SLOTS;
			}
		}
	}
}
