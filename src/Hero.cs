using UnityEngine;

/// <summary>
/// The knight on the map. He walks with his own Movement, or rides a ship and moves with hers.
/// </summary>
public class Hero : AObject
{
	public Movement movement;

	public Ship ship { get; private set; }

	public event System.Action<Hero> onTurnStarted;
	public event System.Action<Hero> onTurnEnded;
	public event System.Action<Hero> onPathCompleted;

	public bool isMoving { get { return current.isMoving; } }

	Movement current { get { return ship != null ? ship.movement : movement; } }

	Movement listened;

	void Start()
	{
		Listen();
	}

	void LateUpdate()
	{
		if (ship != null) {
			position = new Vector3(ship.position.x, position.y, ship.position.z);
			rotation = ship.rotation;
		}
	}

	public bool Move(Vector3 point)
	{
		Listen();
		current.Init();
		return current.Move(point);
	}

	public void Interrupt()
	{
		if (current.isMoving) current.Interrupt();
	}

	public void Board(Ship ship)
	{
		this.ship = ship;
		ship.hero = this;
		Listen();
		LateUpdate();
	}

	/// <summary>
	/// Leaves the ship where she is and walks ashore to point.
	/// </summary>
	public void Landing(Vector3 point)
	{
		if (ship == null) return;
		ship.hero = null;
		ship.SaveLocation(World.Find());
		ship = null;
		Move(point);
	}

	/// <summary>
	/// Follows the turns of the movement that carries him now, his own or his ship's.
	/// </summary>
	void Listen()
	{
		if (listened == current) return;
		if (listened != null) {
			listened.onNextTurn -= OnNextTurn;
			listened.onTurnEnded -= OnTurnEnded;
			listened.onPathCompleted -= OnPathCompleted;
		}
		listened = current;
		listened.onNextTurn += OnNextTurn;
		listened.onTurnEnded += OnTurnEnded;
		listened.onPathCompleted += OnPathCompleted;
	}

	void OnNextTurn(Movement target)
	{
		if (onTurnStarted != null) onTurnStarted(this);
	}

	void OnTurnEnded(Movement target)
	{
		LateUpdate();
		if (onTurnEnded != null) onTurnEnded(this);
	}

	void OnPathCompleted(Movement target)
	{
		if (onPathCompleted != null) onPathCompleted(this);
	}
}
