/*
 * Top status bar that shows money and day counters and raises events for its tab, exit and skip
 * buttons. It keeps one selected tab index, -1 for none, and marks only the matching tab button as
 * selected. On start it stretches the border to the UI camera's full height when a UIManager is
 * present.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerStatusBar : MonoBehaviour {
  const string DAY_FORMAT = "Day {0}";
  const string DAYS_FORMAT = "{0} Days Left";

  public UIText moneyLabel;
  public UIText daysLabel;
  public UIText dayLabel;
  public PlaneTreeEditor borderEditor;
  public List<UITabButton> tabButtons;
  public UIButton exitButton;
  public UIButton skipButton;

  /// <summary>
  /// -1 means no tab is selected; any index outside the button range also leaves every button
  /// unselected.
  /// </summary>
  int selectedTab = -1;

  public event System.Action<PlayerStatusBar, int> onTabClicked;
  public event System.Action<PlayerStatusBar> onExitClicked;
  public event System.Action<PlayerStatusBar> onSkipClicked;

  /// <summary>
  /// Write-only setters format straight into their labels; e.g. days = 3 shows 3 Days Left and day
  /// = 12 shows Day 12.
  /// </summary>
  public int money {
    set { moneyLabel.text = value.ToString(); }
  }

  public int days {
    set { daysLabel.text = string.Format(DAYS_FORMAT, value); }
  }

  public int day {
    set { dayLabel.text = string.Format(DAY_FORMAT, value); }
  }

  void Start() {
    UIManager manager = UIManager.current;

    if (manager != null) {
      Vector2 size = borderEditor.size;
      Vector3 position = borderEditor.transform.position;

      // An orthographic size is half the view height, so doubling it spans the full camera height.
      size.y = manager.uiCamera.orthographicSize * 2;
      position.y = 0;

      borderEditor.size = size;
      borderEditor.transform.position = position;
    }

    exitButton.onClicked += delegate(UIButton arg0) {
      Exit();
    };

    skipButton.onClicked += delegate(UIButton arg0) {
      Skip();
    };

    for (int i = 0; i < tabButtons.Count; i++) {
      tabButtons[i].onClicked += OnTabClicked;
    }

    SetSelectTab(selectedTab);
  }

  private void OnTabClicked(UITabButton tabButton) {
    int index = tabButtons.IndexOf(tabButton);

    SetSelectTab(index);

    if (onTabClicked != null) {
      onTabClicked(this, index);
    }
  }

  public void CloseTab() {
    // Only clears the selection and raises no event, unlike OpenTab.
    SetSelectTab(-1);
  }

  /// <summary>
  /// Gives the same result as clicking the tab button: selects it and raises onTabClicked.
  /// </summary>
  public void OpenTab(int index) {
    SetSelectTab(index);

    if (onTabClicked != null) {
      onTabClicked(this, index);
    }
  }

  void Exit() {
    if (onExitClicked != null) {
      onExitClicked(this);
    }
  }

  void Skip() {
    if (onSkipClicked != null) {
      onSkipClicked(this);
    }
  }

  void SetSelectTab(int value) {
    selectedTab = value;

    for (int i = 0; i < tabButtons.Count; i++) {
      tabButtons[i].selected = i == selectedTab;
    }
  }
}
