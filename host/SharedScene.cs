// The host's objects that both scenes hold: the creature and scroll prefabs, the player with his
// skills, the sound managers and the UI root.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static SceneBuilder;

public static class SharedScene
{
	/// <summary>name, hit points, speed, min and max damage, range, fee, morale group.</summary>
	static readonly object[][] creatures = {
		new object[] { "Peasant", 3f, 2, 1f, 1f, 0f, 1, Creature.MoraleGroup.People },
		new object[] { "Archer", 10f, 2, 2f, 3f, 21f, 3, Creature.MoraleGroup.People },
		new object[] { "Knight", 35f, 3, 6f, 10f, 0f, 10, Creature.MoraleGroup.People },
		new object[] { "Wolf", 15f, 4, 3f, 5f, 0f, 4, Creature.MoraleGroup.Beasts },
		new object[] { "Skeleton", 8f, 2, 2f, 4f, 0f, 2, Creature.MoraleGroup.Undead },
		new object[] { "Dwarf", 20f, 2, 3f, 5f, 0f, 5, Creature.MoraleGroup.Dwarves },
	};

	/// <summary>id, the effect each level adds, a percent or not, the description of the effect {0}.</summary>
	static readonly object[][] skills = {
		new object[] { "attack", 1f, false, "The attack of your troops rises by {0}." },
		new object[] { "defence", 1f, false, "The armor of your troops rises by {0}." },
		new object[] { "sorcery", 0.5f, true, "Your spells are {0}% stronger." },
		new object[] { "knowledge", 1f, false, "Scrolls learnt every week: {0}." },
		new object[] { "necromancy", 0.1f, true, "{0}% of the enemies slain rise as your skeletons." },
		new object[] { "estates", 100f, false, "Your estates bring {0} gold every week." },
		new object[] { "resistance", 0.1f, true, "Your troops resist {0}% of enemy magic." },
		new object[] { "leadership", 1f, false, "The morale of your troops rises by {0}." },
	};

	/// <summary>The object that holds the pools of prefabs and the sound managers.</summary>
	public static MagicController Resources(Transform prefabs)
	{
		// One Resources object carries the creature, artifact, army, sound and magic components,
		// and the scrolls become its children.
		var root = Object("Resources");
		// Each creatures row becomes one prefab under prefabs, kept in table order.
		root.AddComponent<CreatureResource>().creatures = creatures.Select(c => MakeCreature(prefabs, c)).ToArray();
		// Makes one artifact prefab per ArtifactType value, named after that value, with an icon
		// of the same name.
		root.AddComponent<ArtifactManager>().artifacts = Enum.GetValues(typeof(ArtifactType)).Cast<ArtifactType>().Select(type => {
			var artifact = Add<Artifact>(type.ToString(), prefabs);
			artifact.type = type;
			artifact.description = "The " + type + " of a hero.";
			artifact.longDescription = artifact.description;
			artifact.icon = new Texture { name = type.ToString() };
			return artifact;
		}).ToArray();
		root.AddComponent<ArmyGenerator>();
		var sound = root.AddComponent<SoundManager>();
		sound.audioSource = root.AddComponent<AudioSource>();
		// Makes one clip per SoundManager.Clip value, named clip0, clip1 and so on.
		sound.clips = Clips("clip", Enum.GetValues(typeof(SoundManager.Clip)).Length);
		// The music is a root of its own: it keeps itself across scene loads, so only the first scene makes it.
		if (BackgroundSoundManager.Find() == null)
		{
			var music = Add<BackgroundSoundManager>("Music");
			music.audioSource = music.gameObject.AddComponent<AudioSource>();
			music.volume = 1;
			music.fadeTime = 1;
			music.clips = Clips("theme", 2).ToList();
			music.menuThemeClip = new AudioClip { name = "menu" };
			music.battleThemeClip = new AudioClip { name = "battle" };
			music.gameObject.SetActive(true);
		}
		var magic = root.AddComponent<MagicController>();
		var effect = Add<Effect>("Effect", prefabs);
		var fire = Add<DamageMagicScroll>("Fireball", root.transform);
		fire.damageType = DamageType.Magic;
		fire.damage = 30;
		fire.damagePerRank = 5;
		var heal = Add<HealMagicScroll>("Heal", root.transform);
		heal.heal = 20;
		heal.healPerRank = 5;
		var haste = Add<BuffMagicScroll>("Haste", root.transform);
		haste.buff = new Buff { name = "Haste", speed = 2, sessions = 2 };
		var curse = Add<BuffMagicScroll>("Curse", root.transform);
		curse.buff = new Buff { name = "Curse", negativity = 1, attack = -3, sessions = 2 };
		var dispel = Add<DispelMagicScroll>("Dispel", root.transform);
		magic.scrolls = new MagicScroll[] { fire, heal, haste, curse, dispel };
		// Every scroll costs 100 and gets an icon and a description named after its object.
		foreach (var scroll in magic.scrolls)
		{
			scroll.icon = new Texture { name = scroll.name };
			scroll.price = 100;
			scroll.description = scroll.name + " scroll.";
			// Fireball and Curse target enemies; Heal, Haste and Dispel target allies.
			scroll.target = scroll == fire || scroll == curse ? MagicTarget.Enemy : MagicTarget.Ally;
			// GetField with a name alone finds only public fields. The shared Effect prefab
			// therefore goes into effect or resist only on scroll types that declare such a field,
			// and other scrolls are left unchanged.
			foreach (var field in new[] { "effect", "resist" })
			{
				var info = scroll.GetType().GetField(field);
				if (info != null)
					info.SetValue(scroll, effect);
			}
		}
		return magic;
	}

	/// <summary>
	/// Reads a creatures row by position and unboxes each cell to an exact type. A row that writes
	/// hit points as an int, for example, throws an InvalidCastException here.
	/// </summary>
	static Creature MakeCreature(Transform prefabs, object[] stats)
	{
		var creature = Add<Creature>((string)stats[0], prefabs);
		creature.icon = new Texture { name = creature.name };
		creature.hitPoints = (float)stats[1];
		creature.speed = (int)stats[2];
		// Column 2 sets both speed and initiative, so a creature's initiative always equals its
		// speed.
		creature.initiative = (int)stats[2];
		creature.attackLogic = new AttackLogic { minDamage = (float)stats[3], maxDamage = (float)stats[4], range = (float)stats[5] };
		creature.fee = (int)stats[6];
		creature.moraleGroup = (Creature.MoraleGroup)stats[7];
		// Only a range above 0 marks a creature as one that shoots, and in the table that is only
		// the Archer, with 21.
		creature.special = (float)stats[5] > 0 ? "Shoots" : "None";
		return creature;
	}

	public static AudioClip[] Clips(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToArray();
	}

	/// <summary>The player with the skills of hero 0: attack and leadership first, defence and sorcery by default.</summary>
	public static Player PlayerObject(MagicScroll[] scrolls)
	{
		var player = Add<Player>("Player");
		var controller = Add<PlayerSkillsController>("Skills", player.transform);
		// Row i of skills becomes PlayerSkill.Type i. The indexes used below (0, 1, 2, 4 and 7)
		// also pick rows by position, so the table's order has to follow the enum's.
		controller.skills = skills.Select((row, i) => {
			var id = (string)row[0];
			var type = (PlayerSkill.Type)i;
			// Capitalises the id to name the object: attack gives Attack.
			var name = char.ToUpper(id[0]) + id.Substring(1);
			var skill = type == PlayerSkill.Type.Knowledge ? Add<KnowledgeSkill>(name, controller.transform)
				: type == PlayerSkill.Type.Necromancy ? Add<NecromancySkill>(name, controller.transform)
				: Add<PlayerSkill>(name, controller.transform);
			skill.id = id;
			skill.type = type;
			skill.icon = new Texture { name = id };
			// Levels 0 to 3 give the level times the row's step, so sorcery's 0.5 makes 0, 0.5, 1
			// and 1.5.
			skill.effects = Enumerable.Range(0, 4).Select(level => level * (float)row[1]).ToArray();
			skill.descriptionFormat = (string)row[3];
			// Percent rows show their effects times 100 with at most two decimals. Sorcery
			// therefore reads 0, 50, 100 and 150, and necromancy reads 0, 10, 20 and 30.
			skill.descriptionValues = skill.effects.Select(e => ((bool)row[2] ? e * 100 : e).ToString("0.##", CultureInfo.InvariantCulture)).ToArray();
			return skill;
		}).ToArray();
		((NecromancySkill)controller.skills[4]).creatureType = 4;
		controller.branchs = new[] { new PlayerSkillsController.SkillsBranch {
			name = "Knight",
			mainSkills = new[] { controller.skills[0], controller.skills[7] },
			defaultSkills = new[] { controller.skills[1], controller.skills[2] },
		} };
		player.skillsController = controller;
		return player;
	}

	/// <summary>The UI camera and manager, and the states controller whose children are the HUD and the dialogs.</summary>
	public static UIStatesController UIRoot<T>(string hudName, Action<T> preset) where T : UIController
	{
		var manager = Add<UIManager>("UI");
		// The UI camera is orthographic with a size of 10, so it sees 20 units from top to bottom,
		// placed at z = -10.
		manager.uiCamera = Object("UICamera", manager.transform, new Vector3(0, 0, -10)).AddComponent<Camera>();
		manager.uiCamera.orthographic = true;
		manager.uiCamera.orthographicSize = 10;
		var root = UI<UIStatesController>("Root", manager.transform);
		// dialogRoot is set only while the preset runs. Whatever the preset places under it
		// becomes a child of Root next to the HUD, and it is cleared afterwards.
		dialogRoot = root.transform;
		UI<T>(hudName, root.transform, preset);
		dialogRoot = null;
		// Every direct child of Root starts hidden, both the HUD and any dialog made by the
		// preset. Each child must carry a UIController, since the show flag is set on what
		// GetComponent returns. The caller then shows the HUD by name.
		foreach (Transform child in root.transform)
			child.GetComponent<UIController>().show = false;
		return root;
	}
}
