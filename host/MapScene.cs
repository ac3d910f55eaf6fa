// The host's "Map0" scene: what Unity's scene file would hold for the world map, built in code.
// Art is a blank placeholder: a Texture with a name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SceneBuilder;

public static class MapScene
{
	// A row a string, z from 0 up: '.' land, '#' obstacle, '~' sea, a digit the weight of land.
	static readonly string[] map = {
		"........................",
		"........................",
		"........................",
		".......#................",
		".......#................",
		".......#.......2222.....",
		".......#................",
		".......#................",
		"........................",
		"........................",
		"........................",
		"~~~~~~~~~~~~~~~~~~~~~~~~",
		"~~~~~~~~~~~~~~~~~~~~~~~~",
		"~~~~~~~~~~~~~~~~~~~~~~~~",
		"........................",
		"........................",
	};

	public static void Build()
	{
		var prefabs = Object("Prefabs");
		var world = Add<World>("World");
		world.cols = map[0].Length;
		world.rows = map.Length;
		world.map = map;
		var time = world.gameObject.AddComponent<WorldTime>();
		world.gameObject.AddComponent<MovementController>();
		var fog = Add<FogOfWar>("FogOfWar");
		var builder = Add<WorldBuilder>("WorldBuilder");
		var resources = SharedScene.Resources(prefabs.transform);
		var scrollManager = resources.gameObject.AddComponent<ScrollManager>();
		// One scroll that the guild does not sell, the Curse, hides in one of the two chests; the other keeps its gold.
		scrollManager.scrolls = new[] { resources.scrolls[3] };
		scrollManager.scrollCount = 1;
		var player = SharedScene.PlayerObject(resources.scrolls);
		player.defaultMoney = 500;
		var worldMap = Add<WorldMap>("WorldMap");
		worldMap.renderCamera = Object("WorldMapCamera", worldMap.transform).AddComponent<Camera>();

		var hero = Add<Hero>("Hero", null, new Vector3(3, 0, 3));
		hero.movement = AddMovement(hero, Movement.Type.Land, 4);
		var cameraObject = Object("MapCamera", null, new Vector3(3, 10, -3));
		cameraObject.tag = "MainCamera";
		cameraObject.transform.rotation = Quaternion.Euler(60, 0, 0);
		cameraObject.AddComponent<Camera>();
		var heroController = Add<HeroController>("HeroController");
		heroController.hero = hero;
		heroController.dynamicCamera = cameraObject.AddComponent<DynamicCamera>();

		var scenario = Add<GrailScenario>("Scenario");
		scenario.grail = Add<Grail>("Grail", scenario.transform, new Vector3(20, 0, 8));
		scenario.grail.points = new Transform[0];
		scenario.grail.cameraRenderer = Object("GrailCamera", scenario.grail.transform).AddComponent<Camera>();
		scenario.grail.modelPrefab = Object("GrailModel", prefabs.transform);
		foreach (var cell in new[] { new Vector3(2, 0, 8), new Vector3(20, 0, 8), new Vector3(12, 0, 1) })
			Object("GrailPoint", scenario.transform, cell).tag = "GrailPoint";

		var elements = Object("Elements").transform;
		var capital = Add<Capital>("Capital", elements, new Vector3(3, 0, 6));
		capital.obstacle = true;
		capital.points = new[] { 2, 3, 4 }.Select(x => Object("point", capital.transform, new Vector3(x, 0, 6)).transform).ToArray();
		var barrack = Element<Barrack>("Barrack", elements, 5, 1);
		barrack.type = 1;
		barrack.price = 20;
		barrack.defaultPopulation = 15;
		var castle = Element<Castle>("Tintagel", elements, 16, 8);
		castle.level = 2;
		castle.leadership = 400;
		castle.reward = 500;
		castle.barrack = OwnBarrack(castle, "CastleBarrack", 2, 60, 6);
		castle.barrack.rank = 1;
		castle.contract = Contract(castle.transform, "Black Knight", "Tintagel", "stealing the king's horse", 300);
		var crypt = Element<Crypt>("Old Crypt", elements, 15, 2);
		crypt.level = 3;
		crypt.leadership = 150;
		crypt.artifact = resources.GetComponent<ArtifactManager>().artifacts[0];
		crypt.setting = 1;
		crypt.barrack = OwnBarrack(crypt, "CryptBarrack", 4, 15, 20);
		// A crypt that holds no artifact gives a piece of the grail map.
		var barrow = Element<Crypt>("Barrow", elements, 1, 9);
		barrow.level = 2;
		barrow.leadership = 100;
		barrow.setting = 1;
		barrow.barrack = OwnBarrack(barrow, "BarrowBarrack", 4, 15, 10);
		var town = Element<Town>("Avalon", elements, 9, 3);
		town.crypts = new[] { crypt };
		town.contract = castle.contract;
		var chest = Element<Chest>("Chest", elements, 6, 4);
		chest.gold = 150;
		Element<Chest>("Chest2", elements, 10, 8).gold = 100;
		// The grail map's pieces: one inland, the rest along the south shore; with the barrow's, 25 in all.
		var cells = new[] { new Vector2(4, 9) }.Concat(Enumerable.Range(0, 23).Select(x => new Vector2(x, 15))).ToArray();
		for (int i = 0; i < cells.Length; i++)
		{
			var piece = Element<MapPiece>("MapPiece" + i, elements, (int)cells[i].x, (int)cells[i].y);
			piece.model = Add<AObject>("model", piece.transform, piece.position);
			piece.description = "A piece of the grail map.";
		}
		var guild = Element<MagicGuild>("MagicGuild", elements, 11, 1);
		guild.scrolls = resources.scrolls.Take(3).ToArray();
		guild.crystal = Object("crystal", guild.transform).transform;
		var ship = Element<Ship>("Ship", elements, 6, 11);
		ship.movement = AddMovement(ship, Movement.Type.Sea, 4);
		ship.model = Object("model", ship.transform, ship.position).transform;
		ship.audioSource = ship.gameObject.AddComponent<AudioSource>();
		ship.moveClips = SharedScene.Clips("move", 3);
		var spawner = Add<GangSpawner>("GangSpawner", elements, new Vector3(19, 0, 3));
		spawner.id = "gang0";
		spawner.gangPrefab = Add<Gang>("Gang", prefabs.transform);
		spawner.gangPrefab.obstacle = true;
		spawner.gangPrefab.initInWorld = true;
		spawner.level = 1;
		spawner.leadership = 1;
		spawner.reward = 200;
		spawner.magicPower = 2;
		spawner.spawnRange = 4;

		var ui = SharedScene.UIRoot<HUD>("HUD", MapHud);
		// Made after the HUD so that the HUD starts first: its handlers of a dialog's close run before the
		// controller's, which may open the next dialog (a new rank after a battle's reward).
		var controller = Add<PlayerController>("PlayerController");
		controller.player = player;
		controller.heroController = heroController;

		Activate(world, time, fog, resources, player, worldMap, hero, cameraObject.transform, heroController,
			scenario, elements, ui, controller, builder);
	}

	static void MapHud(HUD hud)
	{
		hud.screen = UI<UIScreen>("screen", hud.transform);
		var layer = UI<UILayer>("default", hud.screen.transform);
		hud.playerStatusBar = UI<PlayerStatusBar>("playerStatusBar", layer.transform, bar =>
			bar.tabButtons = Many<UITabButton>("tab", 5, bar.transform).ToList());
		hud.infoButton = UI<UIButton>("infoButton", layer.transform);
		hud.infoScreens = new ScreenController[] {
			HeroInfo(hud.screen),
			MagicInfo(hud.screen),
			ContractInfo(hud.screen),
			// The grail map: 25 pieces, each a cover whose renderer hides that part of the map.
			UI<GrailMapScreen>("grailMap", hud.screen.transform, s => {
				s.screen = hud.screen;
				s.puzzle = UI<UIPuzzle>("puzzle", s.transform, p => p.elements = Enumerable.Range(0, 25).Select(i =>
					UI<UIPuzzleElement>("piece" + i, p.transform, e => e.meshRenderer = Object("cover", e.transform).AddComponent<MeshRenderer>())).ToArray());
			}),
			UI<WorldMapScreen>("worldMap", hud.screen.transform, s => {
				s.screen = hud.screen;
				Label("title", s.transform, "World Map");
				s.mapRenderer = Object("map", s.transform).AddComponent<MeshRenderer>();
				s.mapRenderer.material = new Material();
				s.maskSize = 32;
				s.miniMapSize = 256;
				s.mapWorldSize = 32;
				s.mapViewSize = 16;
			}),
		};
		hud.screen.layers = new List<UIElement> { layer };
		hud.screen.layers.AddRange(hud.infoScreens.Select(s => s.view));
		hud.attackDialog = UI<AttackDialog>("attackDialog", dialogRoot, d =>
			d.creatureInfos = Many<CreatureInfo>("creature", Army.SIZE, d.transform));
		// The defeat dialog's text is fixed in the scene: the same for a lost battle and a surrender.
		hud.defeatDialog = UI<DefeatDialog>("defeatDialog", dialogRoot, d => Label("info", d.transform, "The battle is lost. Your hero returns to the capital."));
		// Each layout indicator holds a layer a value of its type, with the views and labels the dialog fills for it.
		var info = hud.infoDialog = UI<InfoDialog>("infoDialog", dialogRoot, d =>
			d.creatureInfos = Many<CreatureInfo>("creature", Army.SIZE, d.transform));
		States<InfoDialogType>(info.type, new[] { info.textLabel }, new[] { info.titleLabel, info.infoLabel },
			info.creatureInfos.Append<Component>(info.nameLabel).ToArray());
		var reward = hud.rewardDialog = UI<RewardDialog>("rewardDialog", dialogRoot);
		States<RewardDialog.Type>(reward.dialogType, new[] { reward.rewardView }, new[] { reward.chestView }, new Component[0],
			new[] { reward.artifactView }, new[] { reward.scrollView });
		var congratulation = hud.congratulationDialog = UI<CongratulationDialog>("congratulationDialog", dialogRoot);
		States<CongarulationDialogType>(congratulation.type, new Component[0], new[] { congratulation.infoLabel });
		UI<CreatureInfoDialog>("creatureInfoDialog", dialogRoot);
		// The recruit slider's track runs from 1 left of its centre to 1 right, where its value label sits.
		hud.recruitDialog = UI<RecruitDialog>("recruitDialog", dialogRoot);
		hud.recruitDialog.slider.length = 2;
		hud.recruitDialog.slider.label.transform.localPosition = Vector3.right;
		hud.magicGuildDialog = UI<MagicGuildDialog>("magicGuildDialog", dialogRoot, d => {
			d.spellButtons = Many<UIButton>("spellButton", 3, d.transform).ToList();
			d.spellViews = Many<UISpellView>("spellView", 3, d.transform);
		});
		UI<CreatureDismissDialog>("creatureDismissDialog", dialogRoot);
		UI<ItemInfoDialog>("itemInfoDialog", dialogRoot);
		// A new rank offers one skill (layer 0) or a choice of two (layer 1).
		hud.newRankDialog = UI<NewRankDialog>("newRankDialog", dialogRoot, d => {
			d.skillsScreen = UI<UIScreen>("skillsScreen", d.transform);
			var single = UI<UILayer>("single", d.skillsScreen.transform);
			var choice = UI<UILayer>("choice", d.skillsScreen.transform);
			d.skillsScreen.layers = new List<UIElement> { single, choice };
			d.skillView = UI<UISkillTabButtonView>("skillView", single.transform);
			d.buttons = Enumerable.Range(0, 2).Select(i =>
				UI<UITabButton>("skill" + i, choice.transform, b => b.view = UI<UISkillTabButtonView>("view", b.transform))).ToList();
		});
		// Settings: the camera's sensitivity in tenths, the sound 0..2 by name; each slider's track runs from 1
		// left of its centre to 1 right, where its value label sits.
		var settings = hud.settingsDialog = UI<SettingsDialog>("settingsDialog", dialogRoot);
		foreach (var slider in new[] { settings.sensitivitySlider, settings.soundSlider })
		{
			slider.length = 2;
			slider.label.transform.localPosition = Vector3.right;
		}
		settings.sensitivitySlider.format = settings.sensitivitySlider.gameObject.AddComponent<UISliderDotFormat>();
		settings.soundSlider.maxValue = 2;
		settings.soundSlider.format = settings.soundSlider.gameObject.AddComponent<UISliderEnumFormat>();
		((UISliderEnumFormat)settings.soundSlider.format).values = new[] { "Off", "Sounds", "Music" };
	}

	/// <summary>The hero screen's two tabs: the army (troop slots to tap or drag over one another, the weekly
	/// income) and the hero (score, experience, artifacts, skills).</summary>
	static HeroInfoScreen HeroInfo(UIScreen screen)
	{
		UILayer army = null, hero = null;
		var info = UI<HeroInfoScreen>("heroInfo", screen.transform, s => {
			s.screen = screen;
			s.infoScreen = UI<UIScreen>("infoScreen", s.transform);
			army = UI<UILayer>("army", s.infoScreen.transform);
			hero = UI<UILayer>("hero", s.infoScreen.transform);
			s.infoScreen.layers = new List<UIElement> { army, hero };
			s.tabButtons = Many<UITabButton>("tab", 2, s.transform).ToList();
			s.sortBar = UI<UISortBar>("sortBar", army.transform, b =>
				b.slots = Many<CreatureInfo>("slot", Army.SIZE, b.transform).ToList<UIInteractiveSlot>());
			s.artifactButtons = Buttons<UIArtifactButtonView>("artifact", Enum.GetValues(typeof(ArtifactType)).Length, hero.transform);
			s.skillButtons = Buttons<UISkillButtonView>("skill", 4, hero.transform);
		});
		Move(info, army.transform, "salaryLabel", "castleLabel", "armyLabel", "profitLabel");
		Move(info, hero.transform, "scoreLabel", "expLabel");
		// The slots stand in a row on the sort bar, in a strip of the UI plane of their own.
		var bar = info.sortBar;
		bar.size = new Vector2(4 * Army.SIZE, 4);
		bar.transform.position = new Vector3(110, 70, 0);
		for (int i = 0; i < Army.SIZE; i++)
		{
			bar.slots[i].transform.position = bar.position + Vector3.right * 4 * (i - 2);
			bar.slots[i].animationSpeed = 20;
		}
		return info;
	}

	/// <summary>The magic screen: the player's scrolls three a page, each button with its scroll view.</summary>
	static MagicInfoScreen MagicInfo(UIScreen screen)
	{
		return UI<MagicInfoScreen>("magicInfo", screen.transform, s => {
			s.screen = screen;
			Label("title", s.transform, "Magic Scrolls");
			s.pageView = UI<UIPageView>("pageView", s.transform, p => p.buttons = Enumerable.Range(0, 3).Select(i =>
				UI<UIButton>("scroll" + i, p.transform, b => { b.view = b.gameObject.AddComponent<UIScrollButtonView>(); Fill(b.view); })).ToList());
		});
	}

	/// <summary>The contract screen: its indicator shows that there is none (state 0) or the contract (state 1).</summary>
	static ContractInfoScreen ContractInfo(UIScreen screen)
	{
		UILayer contract = null;
		var info = UI<ContractInfoScreen>("contractInfo", screen.transform, s => {
			s.screen = screen;
			s.indicator = UI<UIIndicator>("indicator", s.transform);
			contract = UI<UILayer>("contract", s.indicator.transform);
			s.indicator.states = new UIElement[] { Label("none", s.indicator.transform, "You have no contract."), contract };
		});
		Move(info, contract.transform, "personLabel", "locationLabel", "rewardLabel", "crimeLabel");
		return info;
	}

	/// <summary>Gives the indicator a layer for each value of T, named after it, holding the objects of that value.</summary>
	static void States<T>(UIIndicator indicator, params Component[][] objects) where T : Enum
	{
		indicator.states = Enum.GetNames(typeof(T)).Select((name, i) => {
			var layer = UI<UILayer>(name, indicator.transform);
			foreach (var component in objects[i])
				component.transform.parent = layer.transform;
			return (UIElement)layer;
		}).ToArray();
	}

	static UIText Label(string name, Transform parent, string text)
	{
		return UI<UIText>(name, parent, t => t.text = text);
	}

	static List<UIButton> Buttons<T>(string name, int count, Transform parent) where T : UIButtonView
	{
		return Enumerable.Range(0, count).Select(i => UI<UIButton>(name + i, parent, b => b.view = UI<T>("view", b.transform))).ToList();
	}

	/// <summary>Moves the objects of the owner's fields under parent.</summary>
	static void Move(Component owner, Transform parent, params string[] fields)
	{
		foreach (var field in fields)
			((Component)owner.GetType().GetField(field).GetValue(owner)).transform.parent = parent;
	}

	static T Element<T>(string name, Transform parent, int x, int z) where T : InteractiveElement
	{
		var element = Add<T>(name, parent, new Vector3(x, 0, z));
		element.id = name;
		element.obstacle = true;
		element.initInWorld = true;
		return element;
	}

	/// <summary>A fortress's own barrack: on its cell, reached through it once it is taken.</summary>
	static Barrack OwnBarrack(Fortress fortress, string id, int type, int price, int population)
	{
		var barrack = Add<Barrack>(id, fortress.transform, fortress.position);
		barrack.id = id;
		barrack.type = type;
		barrack.price = price;
		barrack.defaultPopulation = population;
		return barrack;
	}

	static Movement AddMovement(AObject owner, Movement.Type type, float speed)
	{
		var movement = owner.gameObject.AddComponent<Movement>();
		movement.type = type;
		movement.speed = speed;
		return movement;
	}

	static Contract Contract(Transform parent, string person, string location, string crime, int reward)
	{
		var contract = Add<Contract>(person, parent);
		contract.person = person;
		contract.location = location;
		contract.crime = crime;
		contract.reward = reward;
		return contract;
	}
}
