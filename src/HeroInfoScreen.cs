/*
 * Shows the hero's army, weekly income, score, experience, artifacts and skills across tabbed
 * layers. Show refreshes everything through UpdateInfo and reapplies the remembered tab. Clicking
 * a troop opens a creature info dialog; its dismiss button leads to a confirm dialog that removes
 * the selected troop and refreshes. Dragging troops in the sort bar swaps them in the army.
 * Artifact and skill buttons open the shared item info dialog, and a close handler is subscribed
 * for each opening.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInfoScreen : ScreenController {
  /// <summary>
  /// Ranks below this value use the longer experience format with the Exp prefix.
  /// </summary>
  const int RANK = 5;

  const string EXP_FORMAT_SHORT = "{0}/{1}";
  const string EXP_FORMAT_LONG = "Exp: {0}/{1}";
  const string SKILL_FORMAT = "{0} ({1})";

  public UIButton doneButton;
  public UIScreen infoScreen;
  public UIText titleLabel;
  public UISortBar sortBar;
  public UIText salaryLabel;
  public UIText armyLabel;
  public UIText castleLabel;
  public UIText profitLabel;
  public UIText scoreLabel;
  public UIText expLabel;
  public List<UIButton> artifactButtons;
  public List<UIButton> skillButtons;
  public List<UITabButton> tabButtons;

  /// <summary>
  /// Indexed by skill level, so levels 0 through 3 map to these labels.
  /// </summary>
  readonly string[] levelNames = new string[] {"none", "basic", "adv.", "expert"};

  Player player;
  CreatureInfoDialog creatureInfoDialog;
  CreatureDismissDialog creatureDismissDialog;
  /// <summary>
  /// Troop from the last sort bar click; the dismiss flow acts on it.
  /// </summary>
  Army.Troop selectedTroop;
  WorldScenario scenario;
  ArtifactManager artifactManager;
  List<Artifact> artifacts = new List<Artifact>();
  PlayerSkill[] skills;
  ItemInfoDialog itemInfoDialog;
  /// <summary>
  /// Kept across Show calls, so reopening the screen returns to the last tab; starts at 0.
  /// </summary>
  int selectedTab;

  bool isFocused;

  void Start() {
    doneButton.onClicked += delegate(UIButton arg0) {
      Close();
    };

    player = Player.Find();
    scenario = WorldScenario.Find();
    artifactManager = ArtifactManager.Find();

    sortBar.onElementClicked += OnElementClicked;
    sortBar.onElementReplaced += OnElementReplaced;

    creatureInfoDialog = UIController.Find<CreatureInfoDialog>();
    creatureInfoDialog.onClosed += OnDialogClosed;
    creatureInfoDialog.onDismissClicked += OnDialogDismissClicked;

    creatureDismissDialog = UIController.Find<CreatureDismissDialog>();
    creatureDismissDialog.onConfirmClicked += OnDismissDialogConfirmed;
    creatureDismissDialog.onClosed += OnDismissDialogClosed;

    itemInfoDialog = UIController.Find<ItemInfoDialog>();

    for (int i = 0; i < artifactButtons.Count; i++) {
      artifactButtons[i].onClicked += OnArtifactClicked;
    }

    for (int i = 0; i < skillButtons.Count; i++) {
      skillButtons[i].onClicked += OnSkillClicked;
    }

    for (int i = 0; i < tabButtons.Count; i++) {
      tabButtons[i].onClicked += OnTapClicked;
    }
  }

  void OnSkillClicked(UIButton button) {
    // The button's position in skillButtons picks the slot in the array filled by the last
    // UpdateInfo.
    PlayerSkill skill = skills[skillButtons.IndexOf(button)];

    // Added for each opening and removed in OnInfoDialogClosed, so every opening is paired with
    // one removal.
    itemInfoDialog.onClosed += OnInfoDialogClosed;
    itemInfoDialog.Show(skill.name, skill.description);
  }

  void OnTapClicked(UITabButton button) {
    SetTab(tabButtons.IndexOf(button));
  }

  void SetTab(int tabIndex) {
    selectedTab = tabIndex;
    infoScreen.SetLayer(tabIndex);

    for (int i = 0; i < tabButtons.Count; i++) {
      tabButtons[i].selected = i == tabIndex;
    }
  }

  void OnArtifactClicked(UIButton button) {
    int index = artifactButtons.IndexOf(button);

    // Buttons past the owned artifacts have no entry, so clicks on them are ignored.
    if (artifacts.Count > index) {
      Artifact artifact = artifacts[index];

      itemInfoDialog.onClosed += OnInfoDialogClosed;
      itemInfoDialog.Show(artifact.name, artifact.longDescription);
    }
  }

  void OnDismissDialogConfirmed(CreatureDismissDialog dialog) {
    dialog.Hide();

    // Dismisses the troop picked in OnElementClicked, then UpdateInfo redraws the slots and the
    // army fee.
    player.army.Dismiss(selectedTroop);
    UpdateInfo();
  }

  void OnInfoDialogClosed(Dialog dialog) {
    itemInfoDialog.onClosed -= OnInfoDialogClosed;
    ((ItemInfoDialog) dialog).Hide();
  }

  void OnDismissDialogClosed(Dialog dialog) {
    ((CreatureDismissDialog) dialog).Hide();
  }

  /// <summary>
  /// Mirrors the drag into the army, keeping slot i matched to troops[i] as UpdateInfo expects.
  /// </summary>
  void OnElementReplaced(UISortBar sortBar, int indexA, int indexB) {
    player.army.ReplaceTroops(indexA, indexB);
  }

  void OnDialogClosed(Dialog dialog) {
    ((CreatureInfoDialog) dialog).Hide();
  }

  void OnDialogDismissClicked(CreatureInfoDialog dialog) {
    dialog.Hide();

    Creature creature = CreatureResource.GetCreatureByIndex(selectedTroop.type);

    creatureDismissDialog.Show(creature);
  }

  void OnElementClicked(UISortBar sortBar, int index) {
    selectedTroop = player.army.troops[index];

    // Empty slots open nothing, but selectedTroop is still replaced.
    if (selectedTroop.count > 0) {
      Creature creature = CreatureResource.GetCreatureByIndex(selectedTroop.type);
      // Troop morale plus player morale, clamped to 0..2; e.g. 1 + 2 gives 2, and -1 + 0 gives 0.
      int morale = Mathf.Clamp(player.army.GetMorale(selectedTroop, creature.moraleGroup) + player.morale, 0, 2);

      // The last argument is true when this is the army's only troop.
      creatureInfoDialog.Show(creature.icon, creature.name, creature.special, creature.attackLogic.GetMinDamage(morale), creature.attackLogic.GetMaxDamage(morale), creature.hitPoints, creature.speed, morale, creature.fee, selectedTroop.count, (int) creature.moraleGroup, player.army.troopCount == 1);
    }
  }

  public override void Show() {
    titleLabel.text = player.title;

    UpdateInfo();
    SetTab(selectedTab);

    base.Show();
  }

  void UpdateInfo() {
    Army army = player.army;

    int armyFee = 0;

    // Relies on sortBar.slots having at least as many entries as army.troops, each a CreatureInfo.
    for (int i = 0; i < army.troops.Length; i++) {
      Army.Troop troop = army.troops[i];
      CreatureInfo creatureInfo = sortBar.slots[i] as CreatureInfo;

      if (troop.count > 0) {
        Creature creature = CreatureResource.GetCreatureByIndex(troop.type);

        creatureInfo.SetCreature(creature.name, troop.count, creature.icon);

        // The fee is count times creature fee, summed over non-empty troops; e.g. 10 at fee 2 plus
        // 3 at fee 5 gives 35.
        armyFee += troop.count * creature.fee;
      } else {
        creatureInfo.SetCreature(null);
      }
    }

    // Profit is salary plus castle tax minus army fee; e.g. salary 1000, castle 500 and fee 35
    // show -35 for the army and 1465 profit.
    int salary = scenario.GetWeekSalary(player.rank) + player.bonus;
    int castle = scenario.GetWeekCastleTax(player.castles);

    salaryLabel.text = salary.ToString();
    castleLabel.text = castle.ToString();
    armyLabel.text = (-armyFee).ToString();
    profitLabel.text = (salary + castle - armyFee).ToString();
    scoreLabel.text = player.score.ToString();
    // Below RANK the label reads like Exp: 120/200; at RANK or above it reads 120/200.
    expLabel.text = string.Format(player.rank < RANK ? EXP_FORMAT_LONG : EXP_FORMAT_SHORT, player.exp, player.nextExpRank);

    // Rebuilt in artifactManager order, keeping only the types the player holds, so button i shows
    // the i-th owned artifact.
    artifacts.Clear();

    for (int i = 0; i < artifactManager.artifacts.Length; i++) {
      Artifact artifact = artifactManager.artifacts[i];

      if (player.GetArtifact(artifact.type)) {
        artifacts.Add(artifact);
      }
    }

    for (int i = 0; i < artifactButtons.Count; i++) {
      if (artifacts.Count > i) {
        artifactButtons[i].disable = false;
        ((UIArtifactButtonView) artifactButtons[i].view).icon = artifacts[i].icon;
      } else {
        artifactButtons[i].disable = true;
      }
    }

    skills = player.skillsController.GetSkillSlots();

    for (int i = 0; i < skillButtons.Count; i++) {
      // A slot beyond the array or a null slot disables its button; otherwise the icon and the
      // name with its level label are set when the view is a UISkillButtonView.
      if (i < skills.Length && skills[i] != null) {
        skillButtons[i].disable = false;

        PlayerSkill skill = skills[i];
        UISkillButtonView view = skillButtons[i].view as UISkillButtonView;

        if (view != null) {
          view.icon = skill.icon;
          view.text = string.Format(SKILL_FORMAT, skill.name, levelNames[skill.level]);
        }
      } else {
        skillButtons[i].disable = true;
      }
    }
  }

  void Update() {
    // Escape counts only while the screen shows and no creature, dismiss or item dialog is
    // showing.
    if (view.show && !creatureInfoDialog.show && !creatureDismissDialog.show && !itemInfoDialog.show) {
      if (Input.GetKeyDown(KeyCode.Escape)) {
        isFocused = true;
      }

      // Closing needs both the press and the release seen here; a press made while a dialog showed
      // does not set isFocused.
      if (isFocused && Input.GetKeyUp(KeyCode.Escape)) {
        isFocused = false;
        Close();
      }
    }
  }
}
