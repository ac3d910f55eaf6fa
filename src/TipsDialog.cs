using UnityEngine;

/// <summary>
/// How a battle is played, shown before the first battle; closes on its button.
/// </summary>
public class TipsDialog : Dialog
{
	private const string TEXT = "Stacks act in turn, the fastest first. On your stack's turn tap a free cell in its reach to move, " +
		"or an enemy next to it (archers: in range) to strike. Defence halves the damage taken until its next turn. " +
		"Magic reads one scroll a round on a stack you tap. Tap any stack to see it.";

	public UIButton doneButton;
	public UIText textLabel;

	void Start()
	{
		textLabel.text = TEXT;

		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
}
