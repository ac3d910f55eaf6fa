// The host's "Battle" scene: what Unity's scene file would hold for the battlefield, built in code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SceneBuilder;

public static class BattleScene
{
	public static void Build()
	{
		var prefabs = Object("Prefabs");
		// The battlefield grid is 10 columns by 6 rows; cols also places the enemy's spawn column
		// below.
		var world = Add<BattlefieldWorld>("World");
		world.cols = 10;
		world.rows = 6;
		var resources = SharedScene.Resources(prefabs.transform);
		var player = SharedScene.PlayerObject(resources.scrolls);

		// The camera sits over x = 4.5, halfway across columns 0 to 9, and is tilted 60 degrees
		// down over the field.
		var cameraObject = Object("BattleCamera", null, new Vector3(4.5f, 12, -4));
		// The MainCamera tag is what lets Camera.main, and so GameHost's go command, find this
		// camera.
		cameraObject.tag = "MainCamera";
		cameraObject.transform.rotation = Quaternion.Euler(60, 0, 0);
		var camera = cameraObject.AddComponent<Camera>();

		var playerSide = Add<PlayerBattleController>("PlayerSide");
		playerSide.gameObject.tag = "Player";
		playerSide.battleCamera = camera;
		// The player's five spawn points stand in column 0 facing 0 degrees. The enemy's stand in
		// column cols - 1 = 9, turned 180 degrees, so the two sides face each other across the
		// grid.
		playerSide.spawnPoints = SpawnPoints(playerSide.transform, 0, 0);
		var enemySide = Add<EnemyBattleController>("EnemySide");
		enemySide.gameObject.tag = "Enemy";
		enemySide.spawnPoints = SpawnPoints(enemySide.transform, world.cols - 1, 180);

		var scenario = Add<BattleScenario>("Scenario");
		// The unit lists and the turn start empty and new each time the scene is built.
		scenario.units = new List<Unit>();
		scenario.queue = new List<Unit>();
		scenario.turn = new Turn();
		scenario.sideA = new BattleScenario.Side { factionController = playerSide };
		scenario.sideB = new BattleScenario.Side { factionController = enemySide };
		// One Rock obstacle under Prefabs serves every setting below, and each setting lists it
		// twice.
		var rock = Add<Obstacle>("Rock", prefabs.transform);
		// Setting i allows at most i obstacles, so the three settings allow 0, 1 and 2. Each
		// offers the same two points, (4, 0, 2) and (5, 0, 3), made under its own object.
		scenario.settings = Enumerable.Range(0, 3).Select(i => {
			var setting = Add<BattleSetting>("Setting" + i, scenario.transform);
			setting.maxObstacles = i;
			setting.obstacles = new[] { rock, rock };
			setting.points = new[] { Object("point", setting.transform, new Vector3(4, 0, 2)).transform, Object("point", setting.transform, new Vector3(5, 0, 3)).transform };
			return setting;
		}).ToArray();
		scenario.catapultPrefab = Add<Catapult>("Catapult", prefabs.transform);
		// The catapult spawns at x = -2, two cells past column 0, which is the player's column.
		scenario.catapultSpawnLocation = Object("CatapultSpawn", scenario.transform, new Vector3(-2, 0, 2)).transform;

		var ui = SharedScene.UIRoot<BattleHUD>("BattleHUD", hud => {
			hud.magicButton = UI<UIButton>("magicButton", hud.transform, b => b.view = UI<UIMagicButtonView>("view", b.transform));
			// The magic dialog is made under dialogRoot. UIRoot points dialogRoot at its states
			// root only while this preset runs, so the dialog hangs beside the HUD rather than
			// inside it. Its page view holds four scroll buttons, scroll0 to scroll3.
			hud.magicScreenDialog = UI<MagicScreenDialog>("magicScreenDialog", dialogRoot, d =>
				d.pageView = UI<UIPageView>("pageView", d.transform, p => p.buttons = Enumerable.Range(0, 4).Select(i =>
					UI<UIButton>("scroll" + i, p.transform, b => { b.view = b.gameObject.AddComponent<UIScrollButtonView>(); Fill(b.view); })).ToList()));
		});
		// The scene starts with the HUD alone; the first battle's tips dialog then takes its place.
		ui.Show("BattleHUD");

		Activate(world, resources, player, cameraObject.transform, playerSide, enemySide, scenario, ui);
	}

	/// <summary>
	/// Makes five points in column x at z = 0 to 4, as children of parent, each turned by angle
	/// degrees about the vertical axis.
	/// </summary>
	static Transform[] SpawnPoints(Transform parent, int x, float angle)
	{
		return Enumerable.Range(0, 5).Select(z => {
			var point = Object("spawn" + z, parent, new Vector3(x, 0, z)).transform;
			point.rotation = Quaternion.Euler(0, angle, 0);
			return point;
		}).ToArray();
	}
}
