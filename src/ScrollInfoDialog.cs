/*
 * A dialog that shows a title and a text: Show fills both labels, makes the view visible, then
 * calls OnShowed. The done button calls Close, while Hide only hides the view.
 */
using UnityEngine;

/// <summary>
/// Scroll info dialog.
/// </summary>
public class ScrollInfoDialog : Dialog
{
    public UIButton doneButton;
    public UIText titleLabel;
    public UIText textLabel;

    void Start () {
        doneButton.onClicked += (a) => {
            Close ();
        };
    }

    public void Show(string title, string text) {
        titleLabel.text = title;
        textLabel.text = text;
        view.show = true;
        OnShowed ();
    }

    public void Hide() {
        view.show = false;
    }
}
