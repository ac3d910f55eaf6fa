using UnityEngine;

/// <summary>
/// Map taps for the hero. A tap on a cell walks him there (by ship at sea, landing when the cell is
/// land), one turn a step; a tap on a seen element beside him acts on it once he has reached it,
/// one farther away shows its information; a tap on the hero is onHeroClicked. His cell and
/// whether he is aboard are kept per player.
/// </summary>
public class HeroController : MonoBehaviour
{
	/// <summary>
	/// A touch that moves farther than this, in pixels, is a drag of the camera, not a tap.
	/// </summary>
	const float TAP_DISTANCE = 10;

	public Hero hero;
	public DynamicCamera dynamicCamera;

	public event System.Action<HeroController, Hero> onHeroInited;
	public event System.Action<HeroController, Hero> onHeroClicked;

	static string LOCATION { get { return string.Format("player.{0}.hero.location", Player.id); } }
	static string ABOARD { get { return string.Format("player.{0}.hero.aboard", Player.id); } }

	World world;
	Player player;
	HUD hud;
	InteractiveElement target;
	Vector3 home;
	Vector2 touchStart;
	bool dragged;

	static HeroController controllerReference;

	public static HeroController Find()
	{
		if (controllerReference == null) controllerReference = (HeroController) FindObjectOfType(typeof(HeroController));
		return controllerReference;
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// Runs once, before the hero is first placed; home is where the scene put him.
	/// </summary>
	void Init()
	{
		if (world != null) return;
		world = World.Find();
		player = Player.Find();
		hud = UIController.Find<HUD>();
		home = world.GetPosition(hero.position);
		hero.onTurnStarted += OnTurnStarted;
		hero.onTurnEnded += OnTurnEnded;
		hero.onPathCompleted += OnPathCompleted;
		player.onPlayerUsed += OnPlayerUsed;
		player.onPlayerExited += delegate(Player p) { Save(); };
	}

	Ship ship {
		get {
			Ship[] ships = InteractiveElement.FindAll<Ship>();
			return ships.Length > 0 ? ships[0] : null;
		}
	}

	/// <summary>
	/// Puts the hero on his saved cell, and aboard his ship if he was.
	/// </summary>
	public void RestoreHero()
	{
		Init();
		Vector3 point = PlayerPrefs.HasKey(LOCATION) ? world.GetPosition(World.Location.Parse(PlayerPrefs.GetString(LOCATION))) : home;
		Place(point, PlayerPrefs.GetInt(ABOARD, 0) > 0);
	}

	/// <summary>
	/// Puts the hero back on his starting cell ashore; a ship he was aboard goes back to her own
	/// place.
	/// </summary>
	public void RespawnHero()
	{
		Init();
		if (PlayerPrefs.GetInt(ABOARD, 0) > 0 && ship != null) ship.RemoveData();
		Place(home, false);
	}

	void Place(Vector3 point, bool aboard)
	{
		target = null;
		point.y = hero.position.y;
		hero.position = point;
		Ship ship = this.ship;
		if (ship != null && ship.savedData) {
			Vector3 place = world.GetPosition(ship.location);
			place.y = ship.position.y;
			ship.Replace(place, ship.direction);
		}
		if (aboard && ship != null) hero.Board(ship);
		OnTurnEnded(hero);
		if (onHeroInited != null) onHeroInited(this, hero);
	}

	public void Interrupt()
	{
		target = null;
		hero.Interrupt();
	}

	/// <summary>
	/// Stops the hero and turns him to the enemy at point before the battle.
	/// </summary>
	public void Attack(Vector3 point)
	{
		Interrupt();
		Vector3 direction = point - hero.position;
		direction.y = 0;
		if (direction != Vector3.zero && hero.ship == null) hero.rotation = Quaternion.LookRotation(direction, Vector3.up);
		Save();
	}

	public void NextWeek()
	{
		WorldTime.Find().NextTurn(WorldTime.TURNS_PER_DAY * WorldTime.DAYS_PER_WEEK);
	}

	void Save()
	{
		PlayerPrefs.SetString(LOCATION, world.GetLocationInWorld(hero.position).Pack());
		PlayerPrefs.SetInt(ABOARD, hero.ship != null ? 1 : 0);
		if (hero.ship != null) hero.ship.SaveLocation(world);
	}

	void Update()
	{
		if (Input.touchCount == 0 || hero == null) return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began) {
			touchStart = touch.position;
			dragged = false;
		} else if (touch.phase == TouchPhase.Moved) {
			dragged |= (touch.position - touchStart).sqrMagnitude > TAP_DISTANCE * TAP_DISTANCE;
		} else if (touch.phase == TouchPhase.Ended) {
			// While a dialog hides the HUD or an info screen covers the map, the map takes no taps.
			bool captured = UIManager.current != null && UIManager.current.isTouchCaptured
				|| hud != null && (!hud.show || hud.screen.layerIndex != HUD.DEFAULT_LAYER);
			if (!dragged && !captured) Tap(touch.position);
			dragged = false;
		}
	}

	/// <summary>
	/// Takes the cell under the screen point, where the map camera's ray meets the ground y = 0.
	/// </summary>
	void Tap(Vector2 screenPoint)
	{
		Init();
		Ray ray = dynamicCamera.mapCamera.ScreenPointToRay(screenPoint);
		float distance;
		if (!new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance)) return;
		World.Location location = world.GetLocationInWorld(ray.GetPoint(distance));
		if (world.Contains(location)) Go(location);
	}

	void Go(World.Location location)
	{
		Vector3 point = world.GetPosition(location);
		if (location.Equals(world.GetLocationInWorld(hero.position))) {
			Interrupt();
			if (onHeroClicked != null) onHeroClicked(this, hero);
			return;
		}
		// A tap while he walks stops him at the end of the step he is on.
		if (hero.isMoving) {
			Interrupt();
			return;
		}

		// An element still in the fog is not known: its cell is only a place to walk to.
		InteractiveElement element = world.GetElement(location) as InteractiveElement;
		FogOfWar fogOfWar = FogOfWar.Find();
		if (fogOfWar != null && !fogOfWar.IsVisible(point)) element = null;
		if (element != null && !Utils.IsQuadRangeLow(point, hero.position, 1)) {
			element.GetInformation();
			return;
		}

		target = element;
		// Aboard, a tap on free land sails beside it and lands there (Ship.Act lands him).
		if (element == null && hero.ship != null && world.IsPassable(location, Movement.Type.Land)) {
			hero.ship.landingPoint = point;
			target = hero.ship;
		}
		// A bare cell he cannot stand on (a wall, or the sea from land) leaves him standing.
		Movement.Type type = hero.ship != null ? Movement.Type.Sea : Movement.Type.Land;
		if (target == null && world.GetElement(location) == null && !world.IsPassable(location, type)) return;
		if (!hero.Move(point)) target = null;
	}

	void OnTurnStarted(Hero hero)
	{
		WorldTime.Find().NextTurn(1);
	}

	void OnTurnEnded(Hero hero)
	{
		FogOfWar fogOfWar = FogOfWar.Find();
		if (fogOfWar != null) fogOfWar.Reveal(hero.position);
		Save();
	}

	void OnPathCompleted(Hero hero)
	{
		InteractiveElement element = target;
		target = null;
		if (element != null) element.Act(player);
	}

	void OnPlayerUsed(Player player, InteractiveElement element)
	{
		Ship ship = element as Ship;
		if (ship != null && hero.ship == null) {
			Interrupt();
			hero.Board(ship);
			Save();
		}
	}
}
