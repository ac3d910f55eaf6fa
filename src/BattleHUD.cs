/*
 * Battle screen controls: Start forwards the defence, magic and info button clicks as events, and
 * routes the surrender button and the Escape key through Surrender. It also shows the HUD again
 * when any of four dialogs closes. Show and Hide switch the root UIStatesController to this
 * controller's name or to the state "None".
 */
using UnityEngine;
using System;

public class BattleHUD : UIController
{	
	public UIGameObjectController gameObjectController;
	
	public UIButton defenceButton;
	public UIButton magicButton;
	public UIButton infoButton;
	public UIButton surrenderButton;
	
	public MagicScreenDialog magicScreenDialog;
	public BattleInfoDialog infoDialog;
	public CreatureInfoDialog creatureInfoDialog;
	public SurrenderDialog surrenderDialog;
	public TipsDialog tipsDialog;
	
	private UIMagicButtonView magicButtonView;
	private bool isFocused;
	
	public event Action<BattleHUD> onDefenceButtonClicked;
	public event Action<BattleHUD> onMagicButtonClicked;
	public event Action<BattleHUD> onInfoButtonClicked;
	public event Action<BattleHUD> onSurrenderButtonClicked;
	
	void Start()
	{
		defenceButton.onClicked += delegate(UIButton a) {
			if (onDefenceButtonClicked != null)
				onDefenceButtonClicked(this);
		};
		
		magicButton.onClicked += delegate(UIButton a) {
			if (onMagicButtonClicked != null)
				onMagicButtonClicked(this);
		};
		
		infoButton.onClicked += delegate(UIButton a) {
			if (onInfoButtonClicked != null)
				onInfoButtonClicked(this);
		};
		
		surrenderButton.onClicked += delegate(UIButton a) {
			Surrender();
		};
		
		surrenderDialog.onClosed += OnDialogClosed;
		magicScreenDialog.onClosed += OnDialogClosed;
		infoDialog.onClosed += OnDialogClosed;
		tipsDialog.onClosed += OnDialogClosed;
	}
	
	/// <summary>
	/// Whichever dialog closed, the HUD state is restored.
	/// </summary>
	void OnDialogClosed (Dialog dialog)
	{
		Show ();
	}
	
	public void Show()
	{		
		var controller = rootController as UIStatesController;
		
		controller.Show(name);
	}
	
	public void Hide()
	{
		var controller = rootController as UIStatesController;
		
		controller.Show("None");
	}
	
	public void Surrender ()
	{
		if (onSurrenderButtonClicked != null)
			onSurrenderButtonClicked (this);
	}
	
	public void UpdateMagicButtonView(Texture icon, bool used = false)
	{
		if (magicButtonView == null) {
			// The view is cast and cached once; it must be a UIMagicButtonView for the assignments
			// below to work.
			magicButtonView = magicButton.view as UIMagicButtonView;
		}
		
		magicButtonView.icon = icon;
		magicButtonView.used = used;
	}
	
	void Update()
	{
		// Escape must be pressed and released while the HUD is shown and the creature info dialog
		// is closed; isFocused makes a release without a matching press here do nothing.
		if (show && !creatureInfoDialog.show) {
			if (Input.GetKeyDown(KeyCode.Escape))
				isFocused = true;
			
			if (isFocused && Input.GetKeyUp(KeyCode.Escape)) 
			{
				isFocused = false;
				
				Surrender ();
			}
		}
	}
}
