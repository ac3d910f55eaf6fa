/*
 * Displays a text banner for a fixed time, then hides it when FixedUpdate counts the timer down to
 * zero.
 */
using UnityEngine;

public class AchievementBanner : UIContainer
{
	public UIText textLabel;
	
	public float time = 5.0f;
	
	private float timer;
	private bool isVisible;
	
	public override bool show {
		get {
			return base.show;
		}
		set {
			isVisible = value;
			// The banner is visible only while it is requested and the timer is still running.
			base.show = value && timer > 0;
		}
	}
	
	void FixedUpdate()
	{		
		if (timer > 0) {
			timer -= Time.deltaTime;
			
			if (timer <= 0)
				base.show = false;
		}
	}
	
	public void Show(string text)
	{
		textLabel.text = text;
		timer = time;
		show = isVisible;
		
		SoundManager.PlayClip(SoundManager.Clip.WeeklyReport);
	}
}
