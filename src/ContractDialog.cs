/*
 * Fills in the captured contract person and reward, then shows the dialog; the done button closes
 * it.
 */
using UnityEngine;

public class ContractDialog : Dialog 
{
	private const string TEXT_FORMAT = "You've captured {0}";

	public UIButton doneButton;	
	public UIText textLabel;
	public UIText rewardLabel;
	
	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	public void Show(Contract contract)
	{
		textLabel.text = string.Format(TEXT_FORMAT, contract.person);
		rewardLabel.text = contract.reward.ToString();
		
		Show();
	}
}
