/*
 * End-of-game dialog: Show picks the victory or game-over title and text from the completed flag,
 * formats the score and shows the dialog; done closes it.
 */
using UnityEngine;

public class FinalDialog : Dialog
{
	private const string VICTORY = "Victory";
	private const string GAME_OVER = "Game Over";

	private const string COMPLETED_TEXT = "You've found the Holy Grail and completed your quest!";
	private const string FAILED_TEXT = "Time is over. You've failed your quest.";
	
	private const string SCORE_FORMAT = "Your score : {0}";
	
	public UIButton doneButton;
	public UIText titleLabel;
	public UIText textLabel;
	public UIText scoreLabel;
	
	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
	
	public void Show(bool completed, int score)
	{
		titleLabel.text = completed ? VICTORY : GAME_OVER;
		textLabel.text = completed ? COMPLETED_TEXT : FAILED_TEXT;
		// E.g. a score of 1500 reads "Your score : 1500".
		scoreLabel.text = string.Format(SCORE_FORMAT, score);
		
		Show();
	}
}
