using UnityEngine;

/// <summary>
/// Counts the turns of the current player: ten turns a day, seven days a week, kept in prefs.
/// </summary>
public class WorldTime : MonoBehaviour
{
	public const int TURNS_PER_DAY = 10;
	public const int DAYS_PER_WEEK = 7;

	public event System.Action<WorldTime> onNextDay;
	public event System.Action<WorldTime> onNextWeek;

	static string TURNS { get { return string.Format("player.{0}.time.turns", Player.id); } }

	static WorldTime timeReference;

	public static WorldTime Find()
	{
		if (timeReference == null) timeReference = (WorldTime) FindObjectOfType(typeof(WorldTime));
		return timeReference;
	}

	public int turns {
		get { return PlayerPrefs.GetInt(TURNS, 0); }
		private set { PlayerPrefs.SetInt(TURNS, value); }
	}

	/// <summary>
	/// Whole days passed since the start.
	/// </summary>
	public int days { get { return turns / TURNS_PER_DAY; } }

	/// <summary>
	/// The day of the current week, 1 to 7.
	/// </summary>
	public int day { get { return days % DAYS_PER_WEEK + 1; } }

	/// <summary>
	/// Whole weeks passed since the start.
	/// </summary>
	public int weeks { get { return days / DAYS_PER_WEEK; } }

	/// <summary>
	/// Passes turns; a new day and a new week are each announced once, however many passed.
	/// </summary>
	public void NextTurn(int count)
	{
		int oldDays = days, oldWeeks = weeks;
		turns += count;
		if (days > oldDays && onNextDay != null) onNextDay(this);
		if (weeks > oldWeeks && onNextWeek != null) onNextWeek(this);
	}
}
