/*
 * Base for player skills: the level is read from PlayerPrefs once per player and skill id, then
 * cached, and it selects the entry of effects and descriptionValues.
 */
using UnityEngine;

public class PlayerSkill : MonoBehaviour 
{
	public enum Type
	{
		Attack,Defence,Sorcery, Knowledge, Necromancy, Estates, Resistance, Leadership
	}
	
	public enum Level
	{
		basic,advanced, expert
	}
	
	private const int MAX_LEVEL = 3;
	
	protected string LEVEL {get {return string.Format("player.{0}.skill.{1}.level", Player.id, id);}}

	public string id;
	
	public Type type;
	
	public Texture icon;
	
	public float[] effects;
	
	public string descriptionFormat;
	
	public string[] descriptionValues;
	
	private int levelCache = -1;

	public string description {get {int index = level; return index < descriptionValues.Length ? string.Format(descriptionFormat, descriptionValues[index]) : descriptionFormat;}}
	
	/// <summary>
	/// Falls back to the level number itself when effects has no entry at that index, so a level
	/// past the array's end yields a value of the level.
	/// </summary>
	public float effect {get {int index = level; return index < effects.Length ? effects[index] : index;}}
	
	public int level
	{
		get
		{
			if (levelCache < 0)
			{
				levelCache = PlayerPrefs.GetInt(LEVEL, 0);
			}
			return levelCache;
		}
		
		set
		{
			levelCache = value;
			PlayerPrefs.SetInt(LEVEL, value);
		}
	}
	
	public void IncreaseLevel()
	{
		// The level stops at MAX_LEVEL (3), and every change is saved at once.
		level = Mathf.Min(level + 1, MAX_LEVEL);
	}
	
	public bool maxLevel 	{get {return level == MAX_LEVEL;}}
}
