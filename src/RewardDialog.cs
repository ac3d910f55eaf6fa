/*
 * Reward popup: each Show method picks a Type and uses it both as the index into titles and as the
 * indicator state, then fills the matching sub-view and shows the dialog.
 */
using UnityEngine;

public class RewardDialog : Dialog 
{
	/// <summary>
	/// Order matters, because these values index titles and the indicator states.
	/// </summary>
	public enum Type : int
	{
		Reward,
		GoldChest,
		Map,
		Artifact,
		Scroll
	}
	
	/// <summary>
	/// Parallel to Type; GoldChest and Scroll share the same title.
	/// </summary>
	private readonly string[] titles = new string[]
	{
		"Reward", "Chest", "Grail Map",	"Artifact", "Chest"
	};
	
	public UIButton doneButton;
	public UIText titleLabel;
	public UIIndicator dialogType;
	
	public GoldRewardView rewardView;
	public GoldRewardView chestView;
	public ArtifactRewardView artifactView;
	public ScrollRewardView scrollView;
	
	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	/// <summary>
	/// The map layout needs no sub-view data, only a title and a layout.
	/// </summary>
	public void ShowMapPiece()
	{
		var type = (int)Type.Map;
		
		titleLabel.text = titles[type];
		dialogType.SetState(type);
		
		Show();
	}
	
	public void ShowGoldChest(int gold)
	{
		var type = (int)Type.GoldChest;
		
		titleLabel.text = titles[type];
		dialogType.SetState(type);
		chestView.gold = gold;
		
		Show();
	}
	
	public void ShowReward(int gold)
	{
		var type = (int)Type.Reward;
		
		titleLabel.text = titles[type];
		dialogType.SetState(type);
		rewardView.gold = gold;
		
		Show();
	}
	
	public void ShowArtifact(Artifact artifact)
	{
		var type = (int)Type.Artifact;
		
		titleLabel.text = titles[type];
		dialogType.SetState(type);
		artifactView.title = artifact.name;
		artifactView.info = artifact.description;
		artifactView.icon = artifact.icon;
		
		Show();
	}
	
	/// <summary>
	/// The scroll layout sets only the name and the icon.
	/// </summary>
	public void ShowScroll(MagicScroll scroll)
	{
		var type = (int)Type.Scroll;
		
		titleLabel.text = titles[type];
		dialogType.SetState(type);
		scrollView.title = scroll.name;
		scrollView.icon = scroll.icon;
		
		Show();
	}
}
