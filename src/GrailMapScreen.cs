/*
 * Shows the grail map as a puzzle whose pieces are hidden by the bits set in the player's grail
 * map mask. The screen closes on the done button or on an Escape press followed by its release.
 */
using UnityEngine;

public class GrailMapScreen : ScreenController {
  public UIButton doneButton;
  public UIPuzzle puzzle;

  Player player;

  bool isFocused;

  void Start() {
    player = Player.Find();

    doneButton.onClicked += delegate (UIButton arg0) {
      Close();
    };
  }

  public override void Show() {
    int mask = player.grailMap;

    for (int i = 0; i < puzzle.elements.Length; i++) {
      // Bit i set in the mask hides element i; e.g. mask 5 (binary 101) hides elements 0 and 2 and
      // leaves element 1 visible.
      puzzle.elements[i].visible = (mask & (1 << i)) == 0;
    }
    
    base.Show();
  }

  void Update() {
    if (view.show) {
      if (Input.GetKeyDown(KeyCode.Escape)) {
        isFocused = true;
      }

      if (isFocused && Input.GetKeyUp(KeyCode.Escape)) {
        isFocused = false;
        Close();
      }
    }
  }
}
