/*
 * Relays clicks on its rate and skip buttons as its own events, passing the dialog itself to
 * listeners.
 */
using UnityEngine;

public class RateDialog : Dialog {
	public UIButton rateButton;
	public UIButton skipButton;

	public event System.Action<RateDialog> onSkipClicked;
	public event System.Action<RateDialog> onRateClicked;



	// Use this for initialization
	void Start () {
		rateButton.onClicked += delegate(UIButton obj) { 
			if ( onRateClicked != null )
				onRateClicked(this);
		};

		skipButton.onClicked += delegate(UIButton obj) { 
			if ( onSkipClicked != null )
				onSkipClicked(this);
		};
	}
}
