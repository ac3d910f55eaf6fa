/*
 * Promotion dialog: Show writes the promotion and salary text and lets the player pick one of the
 * offered skills, exposed through selectedSkill. With more than one skill it uses the
 * multi-selection layer and tab buttons, selecting the first by default; otherwise it shows the
 * single skill view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NewRankDialog : Dialog 
{
	private const int SINGLE_SKILL_SELECTION = 0;
	private const int MULTI_SKILL_SELECTION = 1;
	private const string PROMOTION_FORMAT = "King admires your bravery and promotes you to {0}.";
	private const string SALARY_FORMAT = "Your salary is increased to {0} gold per week.";
	
	public UIButton doneButton;
	public UIText rankLabel;
	
	public UIScreen skillsScreen;

	public List<UITabButton> buttons;
	public UISkillTabButtonView skillView;
	
	private List<PlayerSkill> skills;
	
	public PlayerSkill selectedSkill {get; private set;}
	
	void Start()
	{
		doneButton.onClicked += delegate(UIButton a) {
			Close();
		};
		
		for (int i = 0; i < buttons.Count; i++) {
			buttons[i].onClicked += OnSkillClicked;
		}
	}
	
	void OnSkillClicked(UITabButton button)
	{
		SelectSkill(buttons.IndexOf(button));
	}
	
	/// <summary>
	/// Stores the chosen skill and keeps exactly one tab button selected.
	/// </summary>
	void SelectSkill(int value)
	{		
		selectedSkill = skills[value];
		
		for (int i = 0; i < buttons.Count; i++) {
			buttons[i].selected = (i == value);
		}
	}
	
	public void Show(string rank, int salary, List<PlayerSkill> skills)
	{
		this.skills = skills;
		// E.g. rank Knight and salary 200 produce both sentences joined by a space.
		rankLabel.text = string.Format(PROMOTION_FORMAT, rank) + " " + string.Format(SALARY_FORMAT, salary);
		
		if (skills.Count > 1) {
			
			skillsScreen.SetLayer(MULTI_SKILL_SELECTION);
			
			// Only as many skills as there are buttons get a tab.
			for (int i = 0; i < skills.Count && i < buttons.Count; i++) {
				var skillView = buttons[i].view as UISkillTabButtonView;
				var skill = skills[i];
				
				if (skillView != null) {
					skillView.title = skill.name;
					skillView.level = ((PlayerSkill.Level)skill.level).ToString();
					skillView.icon = skill.icon;
				}
			}
			
			SelectSkill(0);
		} else {
			// An empty skills list throws here.
			selectedSkill = skills[0];
			
			skillsScreen.SetLayer(SINGLE_SKILL_SELECTION);

			skillView.title = selectedSkill.name;
			skillView.icon = selectedSkill.icon;
			skillView.level = ((PlayerSkill.Level)selectedSkill.level).ToString();
		}
		
		Show();
	}
}
