using UnityEngine;

/// <summary>
/// Scene loading and the settings kept in prefs.
/// </summary>
public static class Game
{
	public const string MAIN_MENU = "MainMenu";

	const string SOUND = "game.sound";

	static string TIME { get { return string.Format("player.{0}.time", Player.id); } }

	/// <summary>
	/// Real time played by the current player, in seconds.
	/// </summary>
	public static float time {
		get { return PlayerPrefs.GetFloat(TIME, 0); }
		set { PlayerPrefs.SetFloat(TIME, value); }
	}

	/// <summary>
	/// 0 silent, 1 sounds, 2 sounds and music.
	/// </summary>
	public static int sound {
		get { return PlayerPrefs.GetInt(SOUND, 2); }
		set { PlayerPrefs.SetInt(SOUND, value); }
	}

	public static void LoadLevel(string name)
	{
		Application.LoadLevel(name);
	}

	public static void LoadMainMenu()
	{
		LoadLevel(MAIN_MENU);
	}
}
