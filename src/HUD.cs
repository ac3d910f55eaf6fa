/*
 * Coordinates the in-game HUD. It passes the status bar's tab, exit and skip clicks and the info
 * button on as its own events, and tracks dialogs and info screens through the screen layer. When
 * any dialog shows, an open tab is closed and the screen moves to the none layer. When the dialog
 * closes, the default layer returns and the HUD state is shown again through the root states
 * controller. Escape at the default layer, with the info dialog hidden, acts like the exit button.
 */
using UnityEngine;

public class HUD : UIController {
  /// <summary>
  /// Passed to SetLayer while a dialog is shown; it differs from DEFAULT_LAYER, which Update and
  /// OnDialogShowed test for.
  /// </summary>
  const int NONE_LAYER = -1;
  public const int DEFAULT_LAYER = 0;

  public UIGameObjectController gameObjectController;
  public PlayerStatusBar playerStatusBar;
  public RewardDialog rewardDialog;
  public RecruitDialog recruitDialog;
  public TownDialog townDialog;
  public AttackDialog attackDialog;
  public CapitalDialog capitalDialog;
  public DefeatDialog defeatDialog;
  public CongratulationDialog congratulationDialog;
  public InfoDialog infoDialog;
  public ConfirmDialog confirmDialog;
  public MagicGuildDialog magicGuildDialog;
  public NewRankDialog newRankDialog;
  public MessageDialog messageDialog;
  public WaitDialog waitDialog;
  public FinalDialog finalDialog;
  public SettingsDialog settingsDialog;
  public WeeklyReport weeklyReport;
  public AchievementBanner achievementBanner;
  public UIScreen screen;
  public UIButton infoButton;
  public ScreenController[] infoScreens;
  public UIIndicator tips;

  /// <summary>
  /// Write-only; it forwards to the info button's disable flag.
  /// </summary>
  public bool disableInfoButton {
    set { infoButton.disable = value; }
  }

  /// <summary>
  /// Set by an Escape key-down while the HUD is at its default layer, so that a key-up exits only
  /// after a press seen here.
  /// </summary>
  bool isFocused;

  public event System.Action<HUD, int> onTabClicked;
  public event System.Action<HUD> onExitClicked;
  public event System.Action<HUD> onSkipClicked;
  public event System.Action<HUD> onInfoButtonClicked;
  public event System.Action<HUD, Dialog> onDialogShowed;
  public event System.Action<HUD, Dialog> onDialogClosed;

  void Start() {
    playerStatusBar.onTabClicked += OnStatusBarTabClicked;
    playerStatusBar.onExitClicked += OnStatusBarExitClicked;
    playerStatusBar.onSkipClicked += OnStatusBarSkipClicked;

    infoButton.onClicked += delegate (UIButton arg0) {
      if (onInfoButtonClicked != null) {
        onInfoButtonClicked(this);
      }
    };

    // Every dialog reports to the same two handlers, so a dialog added to the HUD must be wired
    // here as well or its showing will not change the layer.
    rewardDialog.onShowed += OnDialogShowed;
    rewardDialog.onClosed += OnDialogClosed;
    recruitDialog.onShowed += OnDialogShowed;
    recruitDialog.onClosed += OnDialogClosed;
    townDialog.onShowed += OnDialogShowed;
    townDialog.onClosed += OnDialogClosed;
    attackDialog.onShowed += OnDialogShowed;
    attackDialog.onClosed += OnDialogClosed;
    capitalDialog.onShowed += OnDialogShowed;
    capitalDialog.onClosed += OnDialogClosed;
    defeatDialog.onShowed += OnDialogShowed;
    defeatDialog.onClosed += OnDialogClosed;
    congratulationDialog.onShowed += OnDialogShowed;
    congratulationDialog.onClosed += OnDialogClosed;
    infoDialog.onShowed += OnDialogShowed;
    infoDialog.onClosed += OnDialogClosed;
    confirmDialog.onShowed += OnDialogShowed;
    confirmDialog.onClosed += OnDialogClosed;
    magicGuildDialog.onShowed += OnDialogShowed;
    magicGuildDialog.onClosed += OnDialogClosed;
    newRankDialog.onShowed += OnDialogShowed;
    newRankDialog.onClosed += OnDialogClosed;
    messageDialog.onShowed += OnDialogShowed;
    messageDialog.onClosed += OnDialogClosed;
    waitDialog.onShowed += OnDialogShowed;
    waitDialog.onClosed += OnDialogClosed;
    finalDialog.onShowed += OnDialogShowed;
    finalDialog.onClosed += OnDialogClosed;
    settingsDialog.onShowed += OnDialogShowed;
    settingsDialog.onClosed += OnDialogClosed;

    // Closing any info screen deselects the status bar tab and returns to the default layer,
    // undoing what OnStatusBarTabClicked set up.
    for (int i = 0; i < infoScreens.Length; i++) {
      infoScreens[i].onClosed += delegate(ScreenController arg0) {
        playerStatusBar.CloseTab();
        screen.SetLayer(DEFAULT_LAYER);
      };
    }
  }

  private void OnStatusBarSkipClicked(PlayerStatusBar statusBar) {
    if (onSkipClicked != null) {
      onSkipClicked(this);
    }
  }

  private void OnStatusBarExitClicked(PlayerStatusBar statusBar) {
    Exit();
  }

  private void OnDialogShowed(Dialog dialog) {
    // A layer other than the default means an info screen tab is open, so its tab is deselected
    // before the dialog takes over.
    if (screen.layerIndex != DEFAULT_LAYER) {
      playerStatusBar.CloseTab();
    }

    screen.SetLayer(NONE_LAYER);

    if (onDialogShowed != null) {
      onDialogShowed(this, dialog);
    }
  }

  /// <summary>
  /// Public, so it can also be called directly; after restoring the layer and notifying listeners,
  /// it shows the HUD state again.
  /// </summary>
  public void OnDialogClosed(Dialog dialog) {
    screen.SetLayer(DEFAULT_LAYER);

    if (onDialogClosed != null) {
      onDialogClosed(this, dialog);
    }

    Show();
  }

  /// <summary>
  /// Listeners hear the tab index first, then the info screen at the same index is shown, so tab
  /// buttons and infoScreens must line up by index.
  /// </summary>
  private void OnStatusBarTabClicked(PlayerStatusBar statusBar, int index) {
    if (onTabClicked != null) {
      onTabClicked(this, index);
    }

    infoScreens[index].Show();
  }

  /// <summary>
  /// Asks the root controller, cast to UIStatesController, to show the state named after this
  /// object's transform.
  /// </summary>
  public void Show() {
    UIStatesController rootController = this.rootController as UIStatesController;

    rootController.Show(transform.name);
  }

  /// <summary>
  /// OpenTab(0) raises the status bar's tab event, which reaches OnStatusBarTabClicked and shows
  /// infoScreens[0].
  /// </summary>
  public void ShowHeroInfo() {
    playerStatusBar.OpenTab(0);
  }

  public void Exit() {
    if (onExitClicked != null) {
      onExitClicked(this);
    }
  }

  void Update() {
    // Escape is handled only at the default layer with the info dialog hidden; key-down sets
    // isFocused and the matching key-up exits.
    if (screen.layerIndex == DEFAULT_LAYER && !infoDialog.show) {
      if (Input.GetKeyDown(KeyCode.Escape)) {
        isFocused = true;
      }

      if (isFocused && Input.GetKeyUp(KeyCode.Escape)) {
        isFocused = false;
        Exit();
      }
    }
  }
}
