// The status bar's info screens, the settings and the music.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InfoTests : HostTests
{
	/// <summary>
	/// Reads the disable flag on the UIButton at the path, which is how the assertions see an
	/// enabled or refused control.
	/// </summary>
	static bool Disabled(string path)
	{
		return GameHost.Find(path).GetComponent<UIButton>().disable;
	}

	[Fact]
	public void HeroScreenDismissesATroopAfterConfirming()
	{
		PastIntro();
		var shown = Run("go 3 3", "tap sortBar/slot2");
		Assert.Contains("Knight", shown);
		Assert.Contains("8-12", shown);

		Run("tap creatureInfoDialog/dismissButton");
		// Dismissing waits for confirmation: the five knights in slot 2 stay until the confirm
		// button is tapped.
		Assert.Equal(5, player.army.troops[2].count);
		shown = Run("tap creatureDismissDialog/confirmButton");

		Assert.Equal(0, player.army.troops[2].count);
		Assert.Contains("50", shown);
		// After the info dialog closes, escape leaves the hero screen and the HUD shows the day
		// label again.
		Assert.Contains("Day 1", Run("tap sortBar/slot1", "tap creatureInfoDialog/doneButton", "key escape"));
	}

	[Fact]
	public void DraggingASlotOverAnotherSwapsTheTroops()
	{
		PastIntro();
		Run("go 3 3", "drag sortBar/slot0 sortBar/slot1");

		// Pack starts with type:count pairs in slot order, and its first 13 characters cover three
		// slots: the first two traded places while 2:5 stayed.
		Assert.Equal("1:10;0:20;2:5", player.army.Pack().Substring(0, 13));
		// A drag must not also act as a tap that opens the creature info dialog.
		Assert.DoesNotContain("[UI/Root/creatureInfoDialog]", Run("look"));
		Assert.Contains("Archer", Run("tap sortBar/slot1"));
	}

	[Fact]
	public void HeroTabShowsExperienceArtifactsAndSkills()
	{
		PastIntro();
		player.AddArtifact(ArtifactType.Shield);

		var shown = Run("tap tab0", "tap heroInfo/tab1");

		Assert.Contains("Exp: 0/150", shown);
		Assert.Contains("Leadership (basic)", shown);
		Assert.False(Disabled("heroInfo/infoScreen/hero/artifact0"));
		// With one artifact held, only the first artifact slot is enabled.
		Assert.True(Disabled("heroInfo/infoScreen/hero/artifact1"));
		Assert.Contains("The Shield of a hero.", Run("tap heroInfo/infoScreen/hero/artifact0"));
		Assert.Contains("The attack of your troops rises by 1.", Run("tap itemInfoDialog/doneButton", "tap heroInfo/infoScreen/hero/skill0"));
	}

	[Fact]
	public void MagicScreenShowsTheScrollsPageByPage()
	{
		PastIntro();
		Assert.Contains("Magic Scrolls", Run("tap tab1"));
		// Before any scrolls are added, the next page button is disabled.
		Assert.True(Disabled("pageView/nextButton"));
		Run("key escape");
		// Four scrolls need two pages: Haste is on page one and Curse sits alone on page two, so a
		// page holds three.
		foreach (var scroll in new[] { "Fireball", "Heal", "Haste", "Curse" })
			player.AddScroll(scroll, 2);

		var shown = Run("tap tab1");
		Assert.Contains("1/2", shown);
		Assert.Contains("Haste", shown);

		shown = Run("tap pageView/nextButton");
		Assert.Contains("2/2", shown);
		Assert.True(Disabled("pageView/scroll1"));
		Assert.Contains("Curse scroll.", Run("tap pageView/scroll0"));
	}

	[Fact]
	public void ContractScreenShowsTheTakenContract()
	{
		PastIntro();
		Assert.Contains("You have no contract.", Run("tap tab2"));
		// Walks into the town, takes its contract and closes the dialog, so the contract tab has
		// something to show.
		Run("key escape", "go 8 3", "go 9 3", "tap townDialog/contractButton", "tap townDialog/doneButton");

		var shown = Run("tap tab2");

		Assert.Contains("Black Knight", shown);
		Assert.Contains("stealing the king's horse", shown);
		Assert.Contains("300", shown);
	}

	[Fact]
	public void WorldMapMasksTheUnseenCells()
	{
		PastIntro();
		Run("go 10 5");

		Assert.Contains("World Map", Run("tap tab4"));
		var mask = (Texture2D)GameHost.Find("worldMap/map").GetComponent<MeshRenderer>().material.GetTexture("_FogTex");
		// Fog pixels are indexed by cell: the cell the hero walked to is clear, and a cell far
		// from his path stays white.
		Assert.Equal(Color.clear, mask.GetPixel(10, 5));
		Assert.Equal(Color.white, mask.GetPixel(20, 12));
		Assert.Contains("Day 1", Run("key escape"));
	}

	[Fact]
	public void SettingsSetSensitivityAndSoundThenQuitAfterConfirming()
	{
		PastIntro();
		var music = BackgroundSoundManager.Find().audioSource;
		Assert.Contains("Music", Run("key escape"));

		// Dropping the handle on the slider's label gives the highest value, sensitivity 1 here
		// and sound level 2 below.
		Run("drag settingsDialog/sensitivitySlider settingsDialog/sensitivitySlider/label");
		Assert.Equal(1f, Object.FindObjectOfType<DynamicCamera>().sensitivityRate);
		// A tap on the sound slider alone turns the sound down far enough to mute the music.
		Assert.Contains("Sounds", Run("tap settingsDialog/soundSlider"));
		Assert.True(music.mute);
		Run("drag settingsDialog/soundSlider settingsDialog/soundSlider/label");
		Assert.False(music.mute);
		Assert.Equal(2, Game.sound);

		// A fresh dialog opened on Off writes its label and puts the handle at the track's left end.
		Game.sound = 0;
		Application.LoadLevel("Map0");
		Assert.Contains("Off", Run("wait 1", "key escape"));
		Assert.Equal(-1f, GameHost.Find("settingsDialog/soundSlider/slider").transform.localPosition.x);
		Run("tap settingsDialog/closeButton");

		Run("tap settingsDialog/quitButton", "tap confirmDialog/cancelButton");
		// Cancel keeps the game running; only OK, after settings are opened again from the status
		// bar, quits.
		Assert.False(host.stopped);
		var shown = Run("tap playerStatusBar/exitButton", "tap settingsDialog/quitButton", "tap confirmDialog/okButton");
		Assert.Contains("the scene 'MainMenu' is not part of these files", shown);
	}

	[Fact]
	public void WorldThemeCrossFadesAndClipsPlay()
	{
		// No intro is dismissed here, so the theme checked is the one playing when the game
		// starts.
		var music = BackgroundSoundManager.Find().audioSource;
		var theme = music.clip;
		Assert.StartsWith("theme", theme.name);
		Assert.True(music.isPlaying);

		Application.LoadLevel("Map0");
		// Partway through the cross-fade the old clip still plays at a lowered volume; one second
		// later the new clip plays at 0.5.
		Run("wait 0.3");
		Assert.Same(theme, music.clip);
		Assert.InRange(music.volume, 0.01f, 0.45f);
		Run("wait 1");
		Assert.NotSame(theme, music.clip);
		Assert.Equal(0.5f, music.volume, 3);

		PastIntro();
		// Stepping onto the chest at 6,4 plays clip3 on the effects source, which is separate from
		// the music source.
		Run("go 5 4", "go 6 4");
		Assert.Equal("clip3", Object.FindObjectOfType<SoundManager>().audioSource.clip.name);
	}

	[Fact]
	public void StoppedThemeStaysSilentUntilAskedForAgain()
	{
		var manager = BackgroundSoundManager.Find();
		Run("wait 1");
		// The stop stays in force through the two-second wait; only an explicit Play starts the
		// music again.
		BackgroundSoundManager.StopTheme();
		Run("wait 2");
		Assert.False(manager.audioSource.isPlaying);

		manager.Play(manager.audioSource.clip, true, false);
		Run("wait 1");
		Assert.True(manager.audioSource.isPlaying);
	}
}
