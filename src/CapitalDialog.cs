using UnityEngine;

/// <summary>
/// Show() is the king's charge at the start of a game; Show(Capital) is a visit, where the
/// siege weapon a castle attack needs is sold.
/// </summary>
public class CapitalDialog : Dialog
{
	private const string TITLE = "Camelot";
	private const string INTRO_TEXT = "King Arthur charges you to find the Holy Grail. Gather the pieces of the grail map and dig where it lies before your days run out.";
	private const string SIEGE_FORMAT = "Welcome to Camelot. The royal armourers sell a siege weapon for {0} gold.";
	private const string SIEGE_OWNED = "Welcome to Camelot. Your siege weapon is ready for the castles of the realm.";

	public int siegeWeaponPrice = 300;

	public UIButton doneButton;
	public UIButton siegeButton;
	public UIText titleLabel;
	public UIText textLabel;

	private Capital capital;

	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};

		siegeButton.onClicked += delegate(UIButton a) {
			Player player = Player.Find();

			if (player.Payment(siegeWeaponPrice)) {
				player.siegeWeapon = true;
				ViewDidAppear();
			}
		};
	}

	public override void Show()
	{
		capital = null;

		base.Show();
	}

	public void Show(Capital capital)
	{
		this.capital = capital;

		base.Show();
	}

	/// <summary>
	/// The siege button is shown on a visit only, and is off once bought or when it cannot be
	/// paid.
	/// </summary>
	public override void ViewDidAppear()
	{
		Player player = Player.Find();

		titleLabel.text = TITLE;
		siegeButton.show = capital != null;

		if (capital == null) {
			textLabel.text = INTRO_TEXT;
		} else {
			textLabel.text = player.siegeWeapon ? SIEGE_OWNED : string.Format(SIEGE_FORMAT, siegeWeaponPrice);
			siegeButton.disable = player.siegeWeapon || !player.Payment(siegeWeaponPrice, true);
		}
	}
}
