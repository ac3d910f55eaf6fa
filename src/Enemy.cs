using UnityEngine;

/// <summary>
/// The opponent of a battle: what it is, its element id, the battle setting, its army and the power
/// of its magic. Kept as text under a key while the battle scene runs.
/// </summary>
public class Enemy
{
	const char SEPARATOR = '|';

	public enum Type
	{
		Gang,
		Castle,
		Crypt
	}

	public Type type;
	public string id;
	public int setting;
	public Army army;
	public int magicPower;

	/// <summary>
	/// The key GangSpawner and Fortress read, so a beaten enemy stays beaten.
	/// </summary>
	public bool defeated
	{
		set { PlayerPrefs.SetInt(DEFEATED, value ? 1 : 0); }
	}

	string DEFEATED { get { return string.Format("player.{0}.enemy.{1}.defeated", Player.id, id); } }

	public Enemy(Type type, string id, int setting, Army army, int magicPower = 0)
	{
		this.type = type;
		this.id = id;
		this.setting = setting;
		this.army = army;
		this.magicPower = magicPower;
	}

	public void Save(string key)
	{
		PlayerPrefs.SetString(key, string.Join(SEPARATOR.ToString(), (int)type, id, setting, army.Pack(), magicPower));
	}

	/// <summary>
	/// Null when nothing was saved under the key.
	/// </summary>
	public static Enemy Load(string key)
	{
		string[] values = PlayerPrefs.GetString(key, string.Empty).Split(SEPARATOR);
		if (values.Length < 5)
		{
			return null;
		}
		return new Enemy((Type)int.Parse(values[0]), values[1], int.Parse(values[2]), new Army(values[3]), int.Parse(values[4]));
	}
}
