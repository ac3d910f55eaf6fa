/// <summary>
/// Weekly income banner that fills its labels, plays a sound and stays shown for time seconds. The
/// show setter records the requested visibility but shows the banner only while the timer runs, and
/// FixedUpdate hides it when the timer runs out; e.g. with time 5, it hides about five seconds
/// after Show.
/// </summary>
public class WeeklyReport : UIContainer {
  const string WEEK_FORMAT = "Week #{0}";

  public UIText weekLabel;
  public UIText salaryLabel;
  public UIText castleLabel;
  public UIText armyLabel;
  public UIText resultLabel;

  public float time = 5;

  float timer;

  bool isVisible;

  public override bool show {
    get {
      return base.show;
    }
    set {
      isVisible = value;
      base.show = value && timer > 0;
    }
  }

  void FixedUpdate() {
    if (timer > 0) {
      timer -= UnityEngine.Time.deltaTime;

      if (timer <= 0) {
        base.show = false;
      }
    }
  }

  public void Show(int week, int salary, int castle, int army, int result) {
    weekLabel.text = string.Format(WEEK_FORMAT, week);
    salaryLabel.text = salary.ToString();
    castleLabel.text = castle.ToString();
    armyLabel.text = army.ToString();
    resultLabel.text = result.ToString();

    timer = time;
    show = isVisible;

    SoundManager.PlayClip(SoundManager.Clip.WeeklyReport);
  }
}
