using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The best finished games, highest score first, kept in prefs as "score;rank;days" entries.
/// </summary>
public static class Highscores
{
	public const int COUNT = 10;

	const string HIGHSCORES = "highscores";

	public static void AddHighscore(int rank, int score, int days)
	{
		List<string> list = new List<string>(PlayerPrefsX.GetStringArray(HIGHSCORES));
		list.Add(string.Format("{0};{1};{2}", score, rank, days));
		list.Sort((a, b) => int.Parse(b.Split(';')[0]).CompareTo(int.Parse(a.Split(';')[0])));
		if (list.Count > COUNT) list.RemoveRange(COUNT, list.Count - COUNT);
		PlayerPrefsX.SetStringArray(HIGHSCORES, list.ToArray());
	}
}
