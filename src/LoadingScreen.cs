/*
 * Shows the loading screen by switching the root UIStatesController to this transform's name.
 */
using UnityEngine;

public class LoadingScreen : UIController {
  public void Show() {
    UIStatesController rootController = this.rootController as UIStatesController;

    rootController.Show(transform.name);
  }
}
