/*
 * Score-table row that either shows a ranked entry, formatted like "3. Title", "120 pts." and "5
 * days" with type state 0, or, through the parameterless SetData, switches its type indicator to
 * state 1.
 */
using UnityEngine;

public class UIScoreView : UIContainer {

	public UIText titleLabel;
	public UIText pointsLabel;
	public UIText daysLabel;
	public UIIndicator type;

	public Color defaultColor = new Color(1f, 230/255f, 170/255f, 1f);
	public Color highlightColor = new Color(1f, 175/255f, 0f, 1f);

	const string TITLE_FORMAT = "{0}. {1}";
	const string POINTS_FORMAT = "{0} pts.";
	const string DAYS_FORMAT = "{0} days";

	public void SetData (){
		type.SetState(1);
	}

	public void SetData (int index, string title, int points, int days, bool highlight = false){
		// The highlight flag picks one color for all three labels.
		titleLabel.color = highlight ? highlightColor : defaultColor;
		titleLabel.text = string.Format(TITLE_FORMAT, index, title);

		pointsLabel.color = highlight ? highlightColor : defaultColor;
		pointsLabel.text = string.Format(POINTS_FORMAT, points);

		daysLabel.color = highlight ? highlightColor : defaultColor;
		daysLabel.text = string.Format(DAYS_FORMAT, days);

		type.SetState(0);
	}
}
