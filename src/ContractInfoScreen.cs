/*
 * Screen describing the player's active contract. Show looks the contract up by the player's
 * contract key, fills the person, location, reward and crime labels, and switches the indicator
 * between the contract layer and the empty layer. Pressing and releasing Escape while the view is
 * shown closes it.
 */
using UnityEngine;

public class ContractInfoScreen : ScreenController 
{
	private const int EMPTY_LAYER = 0;
	private const int CONTRACT_LAYER = 1;
	
	public UIButton doneButton;
	public UIIndicator indicator;
	
	public UIText personLabel;
	public UIText locationLabel;
	public UIText rewardLabel;
	public UIText crimeLabel;
	
	private Player player;
	private bool isFocused;
	
	public string person {
		set {
			personLabel.text = value;
		}
	}
	
	public string location {
		set {
			locationLabel.text = value;
		}
	}
	
	public int reward {
		set {
			rewardLabel.text = value.ToString();
		}
	}
	
	public string crime {
		set {
			crimeLabel.text = value;
		}
	}
	
	void Start()
	{
		// Show depends on this lookup, so Start must run before Show.
		player = Player.Find();
		
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
		
	}
	
	public override void Show ()
	{
		// An empty key, a missing contract and a completed contract all fall back to the empty
		// layer.
		if (player.contract.Length > 0) {
			var contract = Contract.Find(player.contract);
			
			if (contract != null && !contract.completed) {
				SetContract(contract);
				
				indicator.SetState(CONTRACT_LAYER);
			} else {
				indicator.SetState(EMPTY_LAYER);
			}
		} else {
			indicator.SetState(EMPTY_LAYER);
		}
		
		base.Show ();
	}
	
	public void SetContract(Contract contract)
	{		
		person = contract.person;
		location = contract.location;
		reward = contract.reward;
		crime = contract.crime;
	}
	
	void Update ()
	{
		if (view.show) {
			if (Input.GetKeyDown(KeyCode.Escape))
				isFocused = true;
			
			if (isFocused && Input.GetKeyUp(KeyCode.Escape)) {
				isFocused = false;
				
				Close();
			}
		}
	}
}
