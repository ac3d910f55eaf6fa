using UnityEngine;
using System;

/// <summary>
/// Asks before the hero leaves the battle. Only raises onConfirmed; cancel closes it.
/// </summary>
public class SurrenderDialog : Dialog
{
	private const string TEXT = "Do you really want to surrender? Your hero escapes with the troops he still has.";

	public UIButton okButton;
	public UIButton cancelButton;
	public UIText textLabel;

	public event Action<SurrenderDialog> onConfirmed;

	void Start()
	{
		textLabel.text = TEXT;

		okButton.onClicked += delegate(UIButton a) {
			if (onConfirmed != null)
				onConfirmed(this);
		};
		cancelButton.onClicked += delegate(UIButton a) {
			Close();
		};
	}
}
