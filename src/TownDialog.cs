using UnityEngine;

/// <summary>
/// A town's contract, taken with the contract button, and a rumour of the crypt that still holds
/// an artifact.
/// </summary>
public class TownDialog : Dialog
{
	private const string TITLE_FORMAT = "Town of {0}";
	private const string CONTRACT_FORMAT = "Wanted: {0} for {1}. Last seen: {2}. Reward: {3}.";
	private const string NO_CONTRACT = "No contract is offered here.";
	private const string RUMOUR_FORMAT = "Rumour has it that an artifact lies in {0}.";

	public UIButton doneButton;
	public UIButton contractButton;
	public UIText titleLabel;
	public UIText contractLabel;
	public UIText rumourLabel;

	private Town town;

	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};

		contractButton.onClicked += delegate(UIButton a) {
			Player.Find().contract = town.contract.name;
			ViewDidAppear();
		};
	}

	public void Show(Town town)
	{
		this.town = town;

		Show();
	}

	/// <summary>
	/// The button is off with no contract, a completed one, or the one the player holds already.
	/// </summary>
	public override void ViewDidAppear()
	{
		if (town != null) {
			Contract contract = town.contract;
			bool open = contract != null && !contract.completed;

			titleLabel.text = string.Format(TITLE_FORMAT, town.name);
			contractLabel.text = open ? string.Format(CONTRACT_FORMAT, contract.person, contract.crime, contract.location, contract.reward) : NO_CONTRACT;
			contractButton.disable = !open || Player.Find().contract == contract.name;

			Crypt crypt = town.crypt;
			rumourLabel.text = crypt != null ? string.Format(RUMOUR_FORMAT, crypt.name) : string.Empty;
		}
	}
}
