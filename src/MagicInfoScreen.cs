/*
 * Shows a list of the player's magic scrolls in a page view for reading only. Show fetches the
 * scrolls and refreshes the page view, which calls back GetElementCount and SetElement as its
 * delegate. Clicking a scroll opens the item info dialog with its name and description. Escape
 * closes the screen only when that dialog is not showing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicInfoScreen : ScreenController, UIPageViewDelegate {
  public UIButton doneButton;
  public UIPageView pageView;

  MagicController magicController;
  List<MagicScroll> playerScrolls = new List<MagicScroll>();
  ItemInfoDialog itemInfoDialog;

  bool isFocused;

  void Start() {
    magicController = MagicController.Find();
    itemInfoDialog = UIController.Find<ItemInfoDialog>();

    doneButton.onClicked += delegate (UIButton arg0) {
      Close();
    };

    pageView.onElementClicked += OnElementClicked;
  }

  void OnElementClicked(UIPageView pageView, int index) {
    MagicScroll magic = playerScrolls[index];

    // Subscribed on each click and removed in OnInfoDialogClosed, so each opening gets exactly one
    // close handling.
    itemInfoDialog.onClosed += OnInfoDialogClosed;
    itemInfoDialog.Show(magic.name, magic.description);
  }

  void OnInfoDialogClosed(Dialog dialog) {
    dialog.onClosed -= OnInfoDialogClosed;
    ((ItemInfoDialog) dialog).Hide();
  }

  public override void Show() {
    // Replaced before Refresh, since the page view reads its count and elements from this list.
    playerScrolls = magicController.GetPlayerScrolls();
    pageView.Refresh(this);

    base.Show();
  }

  public int GetElementCount() {
    return playerScrolls.Count;
  }

  public void SetElement(int index, UIElement element) {
    MagicScroll magic = playerScrolls[index];
    // Each page element must carry a UIScrollButtonView.
    UIScrollButtonView view = element.GetComponent<UIScrollButtonView>();

    view.title = magic.name;
    view.count = magic.count;
    view.icon = magic.icon;
  }

  void Update() {
    if (view.show && !itemInfoDialog.show) {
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
