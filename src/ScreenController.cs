/*
 * Base class for full screens. Show puts this view on the screen's layer and raises onShowed.
 * Close hides nothing itself and only raises onClosed.
 */
using UnityEngine;

public class ScreenController : MonoBehaviour {
  public UIElement view;
  public UIScreen screen;

  public event System.Action<ScreenController> onClosed;
  public event System.Action<ScreenController> onShowed;

  public static T Find<T>() where T : ScreenController {
    return FindObjectOfType(typeof(T)) as T;
  }

  public virtual void Show() {
    screen.SetLayer(view);

    if (onShowed != null) {
      onShowed(this);
    }
  }

  public virtual void Close() {
    if (onClosed != null) {
      onClosed(this);
    }
  }
}
