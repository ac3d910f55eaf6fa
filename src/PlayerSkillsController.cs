/*
 * Tracks a hero's skills. Levels live on the PlayerSkill components, while four slots per player
 * hold skill ids in PlayerPrefs. Each branch pairs main skills with default skills. Init and
 * CheckSkillPoints bring the total of levels in line with the rank, and AddPlayerSkill raises a
 * slotted skill or fills the first empty slot. GetAvailableSkills builds up to two random offers,
 * one from the branch and the rest from other skills.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSkillsController : MonoBehaviour {
	public SkillsBranch[] branchs;
	public PlayerSkill[] skills;

	private const int SLOT_COUNT = 4;
	private const string SLOT_FORMAT = "player.{0}.skills.slot.{1}";



	public void Init( int hero ) {
		foreach (var skill in GetBranchSkills( hero )) {
			// Each unlearned main skill of the branch gets level 1 and a slot, if one is free.
			if (skill.level == 0)
				AddPlayerSkill( skill );
		}
	}



	public void CheckSkillPoints( int hero, int rank ) {
		var skillPoints = GetSkillPoints();
		// The expected total is the rank plus one point for each main skill Init grants. Example:
		// rank 3 with 2 main skills expects 5; with 3 levels counted, defaults[0] and defaults[1]
		// are added. A total above the expected value adds nothing.
		var playerSkillPoints = rank + GetBranchSkills(hero).Length;
		
		if (skillPoints != playerSkillPoints) {
			// Indexes branchs directly, so hero must be below branchs.Length here.
			var defaults = branchs[hero].defaultSkills;
			if ( defaults.Length > 0 ) {
				for (var i = 0; i < playerSkillPoints - skillPoints; i++) {
					AddPlayerSkill( defaults[ i % defaults.Length] );
				}
			}
		}
	}



	#region Search

	public PlayerSkill GetSkillByType( PlayerSkill.Type type ) {
		for (var i = 0; i < skills.Length; i++) {
			var skill = skills[i];
			if ( skill.type == type ) 
				return skill;
		}

		return null;
	}



	public PlayerSkill GetSkillByID( string id ) {
		for (var i = 0; i < skills.Length; i++) {
			var skill = skills[i];
			if ( skill.id == id ) 
				return skill;
		}

		return null;
	}



	public PlayerSkill[] GetBranchSkills( int index ) {
		return index < branchs.Length ? branchs[index].mainSkills : new PlayerSkill[0];
	}



	public PlayerSkill[] GetDefaultBranchSkills( int index ) {
		return index < branchs.Length ? branchs[index].defaultSkills : new PlayerSkill[0];
	}



	List<PlayerSkill> GetAvailableBranchSkills( int value ) {
		var list = new List<PlayerSkill>( GetBranchSkills(value) );
		
		var i = 0;
		while ( i < list.Count ) {
			var skill = list[i];
			// Skills at maximum level cannot be offered again.
			if ( skill.maxLevel ) {
				list.RemoveAt(i);
			}
			else {
				++i;
			}
		}

		return list;
	}



	List<PlayerSkill> GetAvailableAdditionSkills( int hero, bool availableNewSkill ) {
		var list = new List<PlayerSkill>( skills );

		//remove branch skills
		var mainSkills = GetBranchSkills(hero);
		for (var i = 0; i < mainSkills.Length; i++) {
			list.Remove(mainSkills[i]);
		}

		var n = 0;
		while (n < list.Count) {
			var skill = list[n];
			//remove max level skills
			if (skill.maxLevel) {		
				list.RemoveAt(n);
			}
			//check skills that player doesn't have
			else if (availableNewSkill) {
				++n;
			}
			//check skills that player has already
			else if(skill.level > 0) {
				++n;
			}
			else {
				list.RemoveAt(n);
			}
		}

		return list;
	}



	public List<PlayerSkill> GetAvailableSkills( int hero ) {
		var list = new List<PlayerSkill>();

		//get skills of branch
		var branch = GetAvailableBranchSkills(hero);
		if (branch.Count > 0) {
			// At most one offer comes from the branch, and the loop below fills up to two from the
			// rest, so the list can hold 0, 1 or 2 skills.
			var skill = branch [Random.Range (0, branch.Count)];
			list.Add (skill);
		}

		//get the other skills
		var additional = GetAvailableAdditionSkills(hero, GetFreeSlots() > 0);
		while (list.Count < 2) {
			if (additional.Count > 0) {	
				var skill = additional[Random.Range(0, additional.Count)];
				additional.Remove(skill);
				list.Add(skill);
			}
			else {
				break;
			}
		}

		return list;
	}

	#endregion

	#region Skill Controll

	public void AddPlayerSkill( PlayerSkill playerSkill ) {
		var slots = GetSkillSlots();
		for (var i = 0; i < slots.Length; i++) {
			var slot = slots[i];
			// A skill already in a slot only gains a level. If every slot is full and the skill is
			// not slotted, nothing changes, not even its level.
			if (slot != null && slot.id == playerSkill.id) {
				slot.IncreaseLevel();
				return;
			}
		}
		
		for (var i = 0; i < slots.Length; i++) {
			if ( slots[i] == null ) {
				playerSkill.IncreaseLevel();
				AddSkillIntoSlot( playerSkill, i );
				break;
			}
		}
	}



	public PlayerSkill GetSkillInSlot( int index ) {
		var key = string.Format(SLOT_FORMAT, Player.id, index);
		if (PlayerPrefs.HasKey(key)) {
			// Returns null when the stored id matches no skill in skills.
			return GetSkillByID( PlayerPrefs.GetString(key) );
		}
		else {
			return null;
		}
	}



	public void AddSkillIntoSlot( PlayerSkill skill, int index ) {
		var key = string.Format(SLOT_FORMAT, Player.id, index);
		PlayerPrefs.SetString(key, skill.id);
	}



	public PlayerSkill[] GetSkillSlots() {
		var slots = new PlayerSkill[SLOT_COUNT];
		for (var i = 0; i < SLOT_COUNT; i++) {
			slots[i] = GetSkillInSlot(i);
		}

		return slots;
	}
	
	

	public int GetFreeSlots() {
		var count = 0;

		var slots = GetSkillSlots();
		for (int i = 0; i < slots.Length; i++) {
			if (slots[i] == null) ++count;
		}

		return count;
	}
		
	#endregion

	#region Skill Points

	public int GetSkillPoints() {
		var count = 0;

		for (int i = 0; i < skills.Length; i++) {	
			// Totals the levels of every skill, slotted or not.
			count += skills[i].level;
		}

		return count;
	}

	#endregion

	#region Specific

	[ContextMenu("Get skills")]
	void GetSkills() {
		skills = GetComponentsInChildren<PlayerSkill>();
	}
	#endregion

	[System.Serializable]
	public class SkillsBranch {
		public string name;
		public PlayerSkill[] mainSkills;
		public PlayerSkill[] defaultSkills;
	}
}
