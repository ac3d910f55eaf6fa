/*
 * Keeps one player's saved progress in PlayerPrefs, under keys that embed a stored player id, and
 * derives combat stats from it. Most properties read or write storage on every access, while id,
 * exp and week keep a cached copy that starts at -1. Attack, armor, morale and similar stats add
 * skills from skillsController to bonuses from artifact bits. The army is loaded or seeded in
 * Awake and saved again each time it reports a change. Interaction methods only raise events,
 * battle methods set battle statics and load levels, and enable, disable and pause callbacks add
 * play time to Game.time.
 */
using System;
using UnityEngine;
using System.Linq;


public class Player : AObject
{
	/// <summary>
	/// Number of low bits in the grail mask used as map pieces, bits 0 to 24.
	/// </summary>
	const int GRAIL_MAP_PIECES = 25;
	/// <summary>
	/// New grail pieces are drawn only from the lowest five unopened indices, so the map tends to
	/// open in order.
	/// </summary>
	const int MAX_RANDOM_PIECES = 5;
	const int MONEY_LIMIT = 9999;
	const float DEFAULT_INITIATIVE = 0.1f;
	
	const char SEPARATOR = ';';
	
	/// <summary>
	/// Stored as its int value under the STATE key. ResetState sets it back to None.
	/// </summary>
	public enum State
	{
		None,
		Defeat,
		Victory,
		Surrender
	}
	
	/// <summary>
	/// Raised with the new balance by Payment, ForcePayment and IncreaseMoney. Setting money
	/// directly does not raise it.
	/// </summary>
	public event Action<Player, int> onMoneyUpdated;
	public event Action<Player, InteractiveElement> onPlayerEntered;
	public event Action<Player, InteractiveElement> onPlayerTook;
	public event Action<Player, InteractiveElement> onPlayerUsed;
	public event Action<Player, Enemy, Vector3> onPlayerAttacked;
	public event Action<Player, Gang> onPlayerJoin;
	public event Action<Player> onGrailMapOpened;
	public event Action<Player> onRankUpdated;
	public event Action<Player> onPlayerExited;
	
	public int defaultMoney = 0;
	public Army army;
	public PlayerSkillsController skillsController;
	
	#region Player preferences
	/// <summary>
	/// The only key without the id in it. Every other key embeds the id, so each id has its own
	/// save slot: with id 2, the money key is "player.2.money".
	/// </summary>
	const string PLAYER_ID = "player.id";
	/// <summary>
	/// {0} is the player id and {1} is the scroll name, so every scroll name gets its own counter
	/// in each slot.
	/// </summary>
	const string SCROLL_FORMAT = "player.{0}.scroll.{1}.count";
	
	/// <summary>
	/// Each key is built from id on every access, so changing id moves all reads and writes to
	/// another slot at once.
	/// </summary>
	static string MONEY
	{
		get { return string.Format("player.{0}.money", id); }
	}
	
	static string ARMY
	{
		get { return string.Format("player.{0}.army", id); }
	}
	
	static string DIFFICULTY
	{
		get { return string.Format("player.{0}.scenario.difficulty", id); }
	}
	
	static string BATTLE_EXP
	{
		get { return string.Format("player.{0}.battle.exp", id); }
	}
	
	static string EXP
	{
		get { return string.Format("player.{0}.exp", id); }
	}
	
	static string SCORE
	{
		get { return string.Format("player.{0}.score", id); }
	}
	
	static string WEEK
	{
		get { return string.Format("player.{0}.week", id); }
	}
	
	static string STATE
	{
		get { return string.Format("player.{0}.state", id); }
	}
	
	static string CASTLES
	{
		get { return string.Format("player.{0}.castles", id); }
	}
	
	static string GRAIL
	{
		get { return string.Format("player.{0}.grail", id); }
	}
	
	static string ARTIFACTS
	{
		get { return string.Format("player.{0}.artifacts", id); }
	}
	
	static string ENEMY
	{
		get { return string.Format("player.{0}.enemy", id); }
	}
	
	static string CONTRACT
	{
		get { return string.Format("player.{0}.contract", id); }
	}
	
	static string SIEGE_WEAPON
	{
		get { return string.Format("player.{0}.siege.weapon", id); }
	}
	
	static string INTRO
	{
		get { return string.Format("player.{0}.intro", id); }
	}
	
	static string SCENARIO
	{
		get { return string.Format("player.{0}.scenario", id); }
	}
	
	static string HERO
	{
		get { return string.Format("player.{0}.hero", id); }
	}
	
	static string DEATHS
	{
		get { return string.Format("player.{0}.deaths", id); }
	}
	
	/// <summary>
	/// Awake writes the army key for a slot that has none, so this is true once any Player has
	/// awoken with the current id.
	/// </summary>
	public static bool hasSavedGame
	{
		get { return PlayerPrefs.HasKey(ARMY); }
	}
	
	/// <summary>
	/// -1 means the id has not been read yet. The field is static, so the cache is shared by all
	/// instances and survives scene loads. An absent key reads as 0.
	/// </summary>
	static int idCache = -1;
	public static int id
	{
		get
		{
			if (idCache < 0)
			{
				idCache = PlayerPrefs.GetInt(PLAYER_ID);
			}
			
			return idCache;
		}
		set
		{
			idCache = value;
			PlayerPrefs.SetInt(PLAYER_ID, value);
		}
	}
	
	public static int difficulty
	{
		get { return PlayerPrefs.GetInt(DIFFICULTY); }
		set { PlayerPrefs.SetInt(DIFFICULTY, value); }
	}
	
	public static int scenario
	{
		get { return PlayerPrefs.GetInt(SCENARIO); }
		set { PlayerPrefs.SetInt(SCENARIO, value); }
	}

	public static int hero
	{
		get { return PlayerPrefs.GetInt(HERO); }
		set { PlayerPrefs.SetInt(HERO, value); }
	}

	/// <summary>
	/// Indexed by difficulty 0 to 3. At difficulty 2, scores are doubled.
	/// </summary>
	static readonly float[] multipliers = new float[] { 1, 1.5f, 2, 3 };

	public static float multiplier
	{
		get { return multipliers[difficulty]; }
	}

	public int deaths
	{
		get { return PlayerPrefs.GetInt(DEATHS); }
		set { PlayerPrefs.SetInt(DEATHS, value); }
	}

	#endregion
	
	#region Player properties
	public int money
	{
		// Reads storage every time, defaultMoney for a new save. moneyCache is written here but never
		// read in this class.
		get { return PlayerPrefs.GetInt(MONEY, defaultMoney); }
		set
		{
			moneyCache = value;
			PlayerPrefs.SetInt(MONEY, value);
		}
	}

	int moneyCache = -1;

	/// <summary>
	/// The first read loads from storage and later reads use the field. Writes to the EXP key made
	/// outside this setter are not seen by an instance that has already read it.
	/// </summary>
	public int exp
	{
		get
		{
			if (expCache < 0)
			{
				expCache = PlayerPrefs.GetInt(EXP);
			}

			return expCache;
		}
		set
		{
			expCache = value;
			PlayerPrefs.SetInt(EXP, value);
		}
	}

	int expCache = -1;

	public int week
	{
		get 
		{ 
			if (weekCache < 0)
			{
				weekCache = PlayerPrefs.GetInt(WEEK);
			}

			return weekCache;
		}
		set 
		{ 
			weekCache = value;
			PlayerPrefs.SetInt(WEEK, value);
		}
	}

	int weekCache = -1;

	public int battleExp
	{
		get { return PlayerPrefs.GetInt(BATTLE_EXP, 0); }
		set { PlayerPrefs.SetInt(BATTLE_EXP, value); }
	}
	
	public int score
	{
		get { return PlayerPrefs.GetInt(SCORE, 0); }
		set { PlayerPrefs.SetInt(SCORE, value); }
	}
	
	/// <summary>
	/// The Attack skill effect is truncated to an int, then the Sword adds 4. An effect of 2.7
	/// gives 2, or 6 with the sword.
	/// </summary>
	public int attack
	{
		get
		{
			int attack = 0;
			
			var attackSkill = skillsController.GetSkillByType(PlayerSkill.Type.Attack);
			if (attackSkill != null)
			{
				attack += (int)attackSkill.effect;
			}
			
			if (GetArtifact(ArtifactType.Sword))
			{
				attack += 4;
			}
			
			return attack;
		}
	}
	
	public int armor
	{
		get 
		{
			int armor = 0;
			
			var defenceSkill = skillsController.GetSkillByType(PlayerSkill.Type.Defence);
			if (defenceSkill != null)
			{
				armor += (int)defenceSkill.effect;
			}
			
			if (GetArtifact(ArtifactType.Shield))
			{
				armor += 4;
			}
			
			return armor;
		}
	}
	
	public int speed
	{
		get
		{
			return GetArtifact(ArtifactType.Boots) ? 1 : 0;
		}
	}
	
	/// <summary>
	/// The Estates skill effect truncated, plus a flat 100 when the Sack is owned.
	/// </summary>
	public int bonus
	{
		get 
		{
			int bonus = 0;
			
			var estatesSkill = skillsController.GetSkillByType(PlayerSkill.Type.Estates);
			if (estatesSkill != null)
			{
				bonus += (int)estatesSkill.effect;
			}
			
			if (GetArtifact(ArtifactType.Sack))
			{
				bonus += 100;
			}
			
			return bonus;
		}
	}
	
	/// <summary>
	/// Rank scaled by the Sorcery effect taken as a fraction. Rank 4 with effect 0.5 gives 6.
	/// </summary>
	public float magic
	{
		get
		{
			var magic = (float)rank;
			
			var sorceryskill = skillsController.GetSkillByType(PlayerSkill.Type.Sorcery);
			if (sorceryskill != null)
			{
				magic += magic * sorceryskill.effect;
			}
			
			return magic;
		}
	}
	
	public float resistance
	{
		get
		{
			var resistance = 0.0f;
			var resistanceSkill = skillsController.GetSkillByType(PlayerSkill.Type.Resistance);
			if (resistanceSkill != null)
			{
				resistance += resistanceSkill.effect;
			}
			return resistance;
		}
	}
	
	public int morale
	{
		get 
		{ 
			int morale = 0;
			
			var leadershipSkill = skillsController.GetSkillByType(PlayerSkill.Type.Leadership);
			if (leadershipSkill != null)
			{
				morale += (int)leadershipSkill.effect;
			}
			
			if (GetArtifact(ArtifactType.Medal))
			{
				morale ++;
			}
			
			return morale;
		}
	}
	
	/// <summary>
	/// The Helm replaces the default rather than adding to it, so the value is 1.1 or 0.1.
	/// </summary>
	public float initiative
	{
		get
		{
			return GetArtifact(ArtifactType.Helm) ? 1.1f : DEFAULT_INITIATIVE;
		}
	}
	
	/// <summary>
	/// Counts how many thresholds exp has reached. Exp 600 passes 150 and 500 but not 1500, so the
	/// rank is 2. The top rank is 10, reached at 32000, which is also where AddExperience caps exp.
	/// </summary>
	public int rank
	{
		get 
		{
			for(int i = 0; i < rankExpTable.Length; i ++)
			{
				if (exp < rankExpTable[i]) 
				{
					return i;	
				}
			}
			
			return rankExpTable.Length;
		}
	}
	
	/// <summary>
	/// The threshold for the next rank. At the top rank the index is clamped, so it returns the
	/// last entry, 32000.
	/// </summary>
	public int nextExpRank
	{
		get 
		{
			return rankExpTable[Mathf.Min(rank, rankExpTable.Length - 1)];
		}
	}

	/// <summary>
	/// Cumulative experience needed to leave each rank. The array index equals the rank being left.
	/// </summary>
	readonly int[] rankExpTable = new int[] 
	{ 
		150, 
		500, 
		1500, 
		3500, 
		6000, 
		10000, 
		15000, 
		20000, 
		26000, 
		32000
	};
	
	public int castles
	{
		get { return PlayerPrefs.GetInt(CASTLES, 0); }
		set { PlayerPrefs.SetInt(CASTLES, value); }
	}
	
	public Player.State state
	{
		get { return (State)PlayerPrefs.GetInt(STATE, (int)State.None); }
		set { PlayerPrefs.SetInt(STATE, (int)value); }
	}
	
	/// <summary>
	/// A fresh Enemy is loaded from the ENEMY key on each access.
	/// </summary>
	public Enemy enemy
	{
		get { return Enemy.Load(ENEMY); }
	}
	
	public string contract
	{
		get { return PlayerPrefs.GetString(CONTRACT, string.Empty); }
		set { PlayerPrefs.SetString(CONTRACT, value); }
	}
	
	/// <summary>
	/// Flags are stored as 0 or 1, and any positive stored value reads as true.
	/// </summary>
	public bool siegeWeapon
	{
		get { return PlayerPrefs.GetInt(SIEGE_WEAPON, 0) > 0; }
		set { PlayerPrefs.SetInt(SIEGE_WEAPON, value ? 1 : 0); }
	}
	
	
	public bool intro
	{
		get { return PlayerPrefs.GetInt(INTRO, 0) > 0; }
		set { PlayerPrefs.SetInt(INTRO, value ? 1 : 0); }
	}
	
	/// <summary>
	/// Bitmask of opened grail pieces, written by AddGrailMapPieces.
	/// </summary>
	public int grailMap
	{
		get { return PlayerPrefs.GetInt(GRAIL, 0); }
	}
	
	public int artifacts
	{
		get { return PlayerPrefs.GetInt(ARTIFACTS, 0); }
	}
	
	/// <summary>
	/// The rank number is cast to PlayerTitle, so titles follow the enum's order.
	/// </summary>
	public string title
	{
		get { return ((PlayerTitle)rank).ToString(); }
	}
	#endregion
		
	static Player playerReference;
	
	/// <summary>
	/// The first Player found is cached. A cached object that Unity has destroyed compares equal to
	/// null, so a later call searches again.
	/// </summary>
	public static Player Find()
	{
		if (playerReference == null)
		{
			playerReference = (Player)FindObjectOfType(typeof(Player));
		}
		
		return playerReference;
	}
	
	/// <summary>
	/// A slot with no saved army starts with 20, 10 and 5 creatures of types 0, 1 and 2. That army
	/// is saved at once, so the key exists from then on.
	/// </summary>
	void Awake()
	{
		if (PlayerPrefs.HasKey(ARMY))
		{
			army = new Army(PlayerPrefs.GetString(ARMY));
		}
		else
		{
			army = new Army();
			army.AddCreature(0, 20);
			army.AddCreature(1, 10);
			army.AddCreature(2, 5);

			PlayerPrefs.SetString(ARMY, army.Pack());
		}
		
		// Every army change is packed and saved, which keeps the stored string in step with the
		// in-memory army.
		army.onArmyUpdated += OnArmyUpdated;
	}
	
	void OnArmyUpdated(Army army)
	{
		PlayerPrefs.SetString(ARMY, army.Pack());
	}

	/// <summary>
	/// Marks the intro flag and sets up skills for the selected hero.
	/// </summary>
	public void Init()
	{
		intro = true;

		skillsController.Init(hero);
	}

	public void CheckSkillPoints()
	{
		skillsController.CheckSkillPoints(hero, rank);
	}

	#region Money

	/// <summary>
	/// With test set, it only reports whether the balance covers value, without charging or raising
	/// events.
	/// </summary>
	public bool Payment(int value, bool test = false)
	{
		if (money >= value)
		{
			if (!test)
			{
				money -= value;
				if (onMoneyUpdated != null) 
				{
					onMoneyUpdated(this, money);
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Takes what it can and returns the shortfall. With money 30 and value 50, money becomes 0 and
	/// it returns 20.
	/// </summary>
	public int ForcePayment(int value)
	{
		if (money >= value)
		{
			money -= value;
			if (onMoneyUpdated != null) 
			{
				onMoneyUpdated(this, money);	
			}

			return 0;
		}
		else
		{
			var diff = value - money;
			money = 0;
			if (onMoneyUpdated != null) 
			{
				onMoneyUpdated(this, money);	
			}

			return diff;
		}
	}
	
	public void IncreaseMoney(int value)
	{
		// Clamped to 0 to 9999: 9990 plus 20 gives 9999, and a negative value cannot push money
		// below 0.
		money = Mathf.Clamp(money + value, 0, MONEY_LIMIT);
		if (onMoneyUpdated != null) 
		{
			onMoneyUpdated(this, money);	
		}
	}

	#endregion
	
	#region Creatures

	public bool CheckCreature(int type)
	{
		return army.CheckTroop(type);
	}
	
	public void AddCreature(int type, int count)
	{
		army.AddCreature(type, count);
	}

	#endregion
	
	/// <summary>
	/// This and the next four methods only forward the call to their event and do nothing when no
	/// one listens.
	/// </summary>
	public void Join(Gang gang)
	{
		if (onPlayerJoin != null)
		{
			onPlayerJoin(this, gang);
		}
	}
	
	public void Attack(Enemy enemy, Vector3 point)
	{
		if (onPlayerAttacked != null)
		{
			onPlayerAttacked(this, enemy, point);
		}
	}
	
	public void Enter(InteractiveElement element)
	{
		if (onPlayerEntered != null)
		{
			onPlayerEntered(this, element);
		}
	}
	
	public void Take(InteractiveElement element)
	{
		if (onPlayerTook != null)
		{
			onPlayerTook(this, element);
		}
	}
	
	public void Use(InteractiveElement element)
	{
		if (onPlayerUsed != null)
		{
			onPlayerUsed(this, element);
		}
	}
	
	public void LoadBattle(Enemy enemy)
	{
		// The battle statics are set before the exit event and the level load, so the Battle scene
		// can read them. A castle enemy makes it a siege.
		BattleScenario.siege = (enemy.type == Enemy.Type.Castle);
		BattleScenario.setting = enemy.setting;
		EnemyBattleController.InitEnemy(enemy);

		if (onPlayerExited != null)
		{
			onPlayerExited(this);
		}

		Game.LoadLevel("Battle");
	}
	
	/// <summary>
	/// The outcome is stored in state, then the world map of the current scenario is loaded.
	/// </summary>
	public void BattleComplete(bool victory)
	{
		if (victory)
		{
			state = State.Victory;
		}
		else
		{
			// On defeat the saved army is overwritten with Army.peasants and the siege weapon is
			// lost.
			DismissArmy();
			state = State.Defeat;
		}
		
		Game.LoadLevel(WorldScenario.GetMapName(scenario));
	}
	
	public void Surrender()
	{
		state = State.Surrender;
		Game.LoadLevel(WorldScenario.GetMapName(scenario));
	}
	
	public void Quit()
	{
		if (onPlayerExited != null)
		{
			onPlayerExited(this);
		}

		Game.LoadMainMenu();
	}

	/// <summary>
	/// Real time when the current measured span began.
	/// </summary>
	float time;

	void OnEnable()
	{
		time = Time.realtimeSinceStartup;
	}
	
	void OnDisable()
	{
		// Adds the span since OnEnable to the running play time.
		Game.time += (Time.realtimeSinceStartup - time);
	}

	/// <summary>
	/// Every pause change raises the exit event, whether pausing or resuming.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (onPlayerExited != null)
		{
			onPlayerExited(this);
		}

		// Pausing adds the elapsed time and restarts the timer, so it isn't added twice. Resuming
		// restarts the timer so the paused time isn't counted.
		if (pause)
		{
			Game.time += (Time.realtimeSinceStartup - time);
			time = Time.realtimeSinceStartup;
		}
		else
		{
			time = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Only raises the exit event. Play time is added by OnDisable.
	/// </summary>
	void OnApplicationQuit()
	{
		if (onPlayerExited != null)
		{
			onPlayerExited(this);
		}
	}
	
	public void ResetState()
	{
		battleExp = 0;
		state = State.None;
	}
	
	void DismissArmy()
	{
		// Only the saved string changes, so the in-memory army is untouched; a Player that awakes
		// afterwards loads the peasants.
		PlayerPrefs.SetString(ARMY, Army.peasants.Pack());
		
		siegeWeapon = false;
	}
	
	/// <summary>
	/// Score is taken from the full value even when exp hits the cap. Rank is compared before and
	/// after, so one event fires even if several ranks are gained. From exp 400, adding 200 at
	/// difficulty 1 adds 300 to score, moves exp to 600 and rank from 1 to 2, and fires the event.
	/// </summary>
	public void AddExperience(int value)
	{
		var oldRank = rank;
		AddScore(CalculateScore(value));

		exp = Mathf.Clamp(exp + value, 0, rankExpTable[rankExpTable.Length - 1]);
		
		if (rank > oldRank)
		{
			if (onRankUpdated != null)
			{
				onRankUpdated(this);
			}
		}
	}
	
	public void AddScore(int value)
	{
		score += value;
	}

	/// <summary>
	/// Mathf.RoundToInt rounds .5 to the even number, so 1.5 times 7, which is 10.5, gives 10.
	/// </summary>
	public int CalculateScore(int value)
	{
		return Mathf.RoundToInt(multiplier * value);
	}

	#region Artifacts
	
	public void AddGrailMapPieces(int value = 1)
	{
		var map = grailMap;
		var complete = false;

		// Unopened piece indices in ascending order.
		var availablePieces = new System.Collections.Generic.List<int>();

		for (int i = 0; i < GRAIL_MAP_PIECES; i++)
		{
			if ((map & (1 << i)) == 0)
			{
				availablePieces.Add(i);
			}
		}

		// The highest unopened piece is held back while others remain, so it opens only when it is
		// the last one, and that call raises onGrailMapOpened.
		if (availablePieces.Count > 1)
		{
			availablePieces.RemoveAt(availablePieces.Count - 1);
		}
		else if (availablePieces.Count == 1)
		{
			complete = true;
		}

		while (value > 0)
		{
			if (availablePieces.Count > 0)
			{
				// Picks among the first min(count, 5) unopened indices, so pieces 3, 4, 7, 9 and
				// 12 are the candidates even if later ones exist.
				var index = UnityEngine.Random.Range(0, Mathf.Min(availablePieces.Count, MAX_RANDOM_PIECES));
				map |= (1 << availablePieces[index]);
				availablePieces.RemoveAt(index);
				value--;
			}
			else
			{
				break;
			}
		}
		
		// The mask is saved even when no piece was opened.
		PlayerPrefs.SetInt(GRAIL, map);

		if (complete && onGrailMapOpened != null)
		{
			onGrailMapOpened(this);
		}
	}
	
	public bool GetArtifact(int type)
	{
		// Tests bit type of the artifacts mask.
		return (artifacts & (1 << type)) > 0;
	}
	
	public bool GetArtifact(ArtifactType type)
	{
		return GetArtifact((int)type);
	}
	
	public void AddArtifact(ArtifactType type)
	{
		AddArtifact((int)type);
	}
	
	public void AddArtifact(int type)
	{
		// The guard keeps the addition from carrying. Because the bit is known to be clear, adding
		// 1 << type only sets that bit.
		if (!GetArtifact(type))
		{
			var artifact = artifacts;
			
			artifact += (1 << type);
			
			PlayerPrefs.SetInt(ARTIFACTS, artifact);
		}
	}
	
	#endregion

	#region Scrolls

	/// <summary>
	/// The scroll count for each name starts at 0 and is stored under the current slot's key.
	/// </summary>
	public void AddScroll(string scroll, int count = 1)
	{
		var current = GetScrollCount(scroll);
		var next = current + count;

		PlayerPrefs.SetInt(string.Format(SCROLL_FORMAT, id, scroll), next);
	}

	public int GetScrollCount(string scroll)
	{
		return PlayerPrefs.GetInt(string.Format(SCROLL_FORMAT, id, scroll), 0);
	}
	
	/// <summary>
	/// Lowers the stored count by one, using the same key as AddScroll.
	/// </summary>
	public void UseScroll(string scroll)
	{
		var current = GetScrollCount(scroll);
		var next = current - 1;
		
		PlayerPrefs.SetInt(string.Format(SCROLL_FORMAT, id, scroll), next);
	}

	#endregion
}
