/*
 * Castle-capture dialog with two layouts chosen through the type indicator: one adds a completed
 * contract and sums both rewards, the other shows only the castle reward.
 */
using UnityEngine;

public class CongratulationDialog : Dialog 
{
	private const string HEADER_FORMAT = "You've captured Castle {0}!";
	private const string CONTRACT_FORMAT = "{0} was captured.";
	private const string PROMOTION_FORMAT = "King admires your bravery and promotes you to {0}.";
	private const string MOTIVATION_FORMAT = "King admires your bravery and puts high hopes on you.";
	
	public UIButton doneButton;	
	public UIText rewardLabel;
	public UIText headerLabel;
	public UIText infoLabel;
	public UIIndicator type;
	
	void Start()
	{
		doneButton.onClicked +=  delegate(UIButton a) {
			Close();
		};
	}
	
	public void Show(Castle castle, Contract contract)
	{
		type.SetState((int)CongarulationDialogType.ContractAndPromotion);
		
		headerLabel.text = string.Format(HEADER_FORMAT, castle.name);
		infoLabel.text = string.Format(CONTRACT_FORMAT, contract.person);
		// Rewards are added before formatting, e.g. castle 500 plus contract 300 shows 800.
		rewardLabel.text = (castle.reward + contract.reward).ToString();
		
		Show();
	}
	
	/// <summary>
	/// infoLabel is not written here and keeps its previous text.
	/// </summary>
	public void Show(Castle castle)
	{
		headerLabel.text = string.Format(HEADER_FORMAT, castle.name);
		type.SetState((int)CongarulationDialogType.Promotion);
		rewardLabel.text = castle.reward.ToString();
		
		Show();
	}
}
