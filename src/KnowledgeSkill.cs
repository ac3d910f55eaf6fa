/*
 * Grants the player free magic scrolls at each new world week, favouring the scrolls this skill
 * has handed out least. Start runs only when a WorldTime exists: it copies MagicController's
 * scroll list, loads from PlayerPrefs the last rewarded week and a grant count per scroll, and
 * hooks the weekly event and the player's exit, which writes both back. OnNextWeek asks
 * GetRandomScrolls for (int)effect distinct scrolls, each picked at random among those tied for
 * the lowest count.
 */
using System.Collections.Generic;

public class KnowledgeSkill : PlayerSkill
{
	/// <summary>
	/// Orders scrolls by their grant count, treating a scroll missing from the map as 0; it holds
	/// the skill's own dictionary, so counts raised during a draw affect the next sort.
	/// </summary>
	private class ScrollComparer : Comparer<MagicScroll>
	{
		public Dictionary<MagicScroll, int> map;
		
		public ScrollComparer(Dictionary<MagicScroll, int> map)
		{
			this.map = map;
		}

		public override int Compare(MagicScroll a, MagicScroll b)
		{
			int valueA = map.ContainsKey(a) ? map[a] : 0;
			int valueB = map.ContainsKey(b) ? map[b] : 0;
			
			return valueA < valueB ? -1 : valueA > valueB ? 1 : 0;
		}
		
		public bool Equal(MagicScroll a, MagicScroll b)
		{
			int valueA = map.ContainsKey(a) ? map[a] : 0;
			int valueB = map.ContainsKey(b) ? map[b] : 0;
			
			return valueA == valueB;
		}
	}
	
	private string WEEK {get {return string.Format("player.{0}.skills.{1}.week", Player.id, id);}}
	private string MAP {get {return string.Format("player.{0}.skills.{1}.map", Player.id, id);}}
	
	private int week;

	private Player player;
	
	private List<MagicScroll> scrolls;
	
	private ScrollComparer scrollComparer;

	private Dictionary<MagicScroll, int> map = new Dictionary<MagicScroll, int>();
	
	void Start()
	{
		WorldTime worldTime = WorldTime.Find();
		if (worldTime != null)
		{
			player = Player.Find();
			
			MagicController magicController = MagicController.Find();
			scrolls = new List<MagicScroll>(magicController.scrolls);
			
			week = UnityEngine.PlayerPrefs.GetInt(WEEK, 0);
			
			if (UnityEngine.PlayerPrefs.HasKey(MAP))
			{
				// Counts are stored by list position, so loading relies on MagicController listing
				// the scrolls in the same order as when they were saved.
				int[] amounts = PlayerPrefsX.GetIntArray(MAP);
				for (int i = 0; i < amounts.Length; i ++)
				{
					map.Add(scrolls[i], amounts[i]);
				}
			}
			else
			{
				
				for (int i = 0; i < scrolls.Count; i ++)
				{
					map.Add(scrolls[i], 0);
				}
			}
			
			scrollComparer = new ScrollComparer(map);

			worldTime.onNextWeek += OnNextWeek;

			player.onPlayerExited += delegate(Player obj) 
			{
				UnityEngine.PlayerPrefs.SetInt(WEEK, week);
				
				int[] amounts = new int[scrolls.Count];
				
				for (int i = 0; i < scrolls.Count; i ++)
				{
					amounts[i] = map.ContainsKey(scrolls[i]) ? map[scrolls[i]] : 0;
				}
				
				PlayerPrefsX.SetIntArray(MAP, amounts);
			};
		}
	}

	private void OnNextWeek(WorldTime worldTime)
	{
		// Acts only when the world week has moved past the last rewarded one, so a week is
		// rewarded at most once; an effect of 0.5 truncates to 0 and grants nothing.
		if (worldTime.weeks > week)
		{
			week = worldTime.weeks;
			
			int count = (int) effect;
			if (count > 0)
			{
				List<MagicScroll> list = GetRandomScrolls(count);
				
				for (int i = 0; i < list.Count; i ++)
				{
					player.AddScroll(list[i].name, 1);
				}
			}
		}
	}
	
	private List<MagicScroll> GetRandomScrolls(int count)
	{
		List<MagicScroll> list = new List<MagicScroll>();
		List<MagicScroll> allList = new List<MagicScroll>(scrolls);
		// Each pick is removed from allList, so one week never repeats a scroll and yields at most
		// as many scrolls as exist.
		while(list.Count < count && allList.Count > 0)
		{
			MagicScroll scroll = GetRandomMagicScroll(allList, scrollComparer);
			
			if (map.ContainsKey(scroll))
			{
				map[scroll] ++;
			}
			else
			{
				map.Add(scroll, 1);
			}
			
			list.Add(scroll);
			
			allList.Remove(scroll);
		}
		
		return list;
	}
	
	private MagicScroll GetRandomMagicScroll(List<MagicScroll> list, ScrollComparer comparer)
	{
		list.Sort(comparer);
	
		int index = 0;
		// Counts sorted as [0, 0, 1, 2] leave index 1, so Random.Range(0, 2) picks one of the
		// first two; [1, 2, 3] breaks at once and returns list[0].
		for (int i = 1; i < list.Count; i ++)
		{
			if (comparer.Equal(list[i - 1], list[i]))
			{
				index = i;
			}
			else
			{
				break;
			}
		}
		
		return index > 0 ? list[UnityEngine.Random.Range(0, index + 1)] : list[0];
	}
}
