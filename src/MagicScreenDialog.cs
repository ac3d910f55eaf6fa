/*
 * Dialog that lets the player pick one of their magic scrolls from a page view and raises
 * onScrollSelected with it. The scroll list is reloaded and the page view refreshed each time the
 * view appears, so counts stay current.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicScreenDialog : Dialog, UIPageViewDelegate {
  public UIButton closeButton;
  public UIPageView pageView;

  MagicController magicController;
  List<MagicScroll> playerScrolls = new List<MagicScroll>();

  public event System.Action<MagicScreenDialog, MagicScroll> onScrollSelected;

  void Start() {
    magicController = MagicController.Find();

    closeButton.onClicked += delegate (UIButton arg0) {
      Close();
    };

    pageView.onElementClicked += OnElementClicked;
  }

  public override void ViewDidAppear() {
    playerScrolls = magicController.GetPlayerScrolls();
    pageView.Refresh(this);
  }

  /// <summary>
  /// Does not close the dialog itself; listeners get the scroll at the clicked index.
  /// </summary>
  void OnElementClicked(UIPageView pageView, int index) {
    if (onScrollSelected != null) {
      onScrollSelected(this, playerScrolls[index]);
    }
  }

  public int GetElementCount() {
    return playerScrolls.Count;
  }

  public void SetElement(int index, UIElement element) {
    MagicScroll magic = playerScrolls[index];
    UIScrollButtonView view = element.GetComponent<UIScrollButtonView>();

    view.title = magic.name;
    view.count = magic.count;
    view.icon = magic.icon;
  }
}
