/*
 * Runs the grail hunt, in which the player has a number of days, set by difficulty, to dig up the
 * grail. Each new day refreshes the HUD countdown and fails the scenario when it runs out. Each
 * miss is remembered, shows a message and spends game time, while a hit or taking the grail
 * completes the scenario. Both outcomes show the final dialog, and closing it quits the player.
 * Dug points are saved when the player exits.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrailScenario : WorldScenario {
	const string MESSAGE = "Message";
	const string NOTHING_FOUND = "You've found nothing interesting in this area.";

	public Grail grail;
	public int[] difficulty = new int[] { 1000, 800, 600 };
	public int diggingTime = 7;

	private HUD hud;
	private World world;
	private int days;

	string DIGGING_MAP {
		get { return string.Format ("player.{0}.scenario.points", Player.id); }
	}


	List<Vector3> points = new List<Vector3>();

	void Start () {
		// Player.difficulty indexes difficulty, so 0 gives 1000 days.
		days = difficulty[Player.difficulty];

		hud = UIController.Find<HUD>();
		world = World.Find();
		world.worldTime.onNextDay += OnNextDay;

		// Called once directly so the HUD is filled before the first day change; it can fail at
		// once if the limit has already passed.
		OnNextDay( world.worldTime );

		//subscribe events
		player.onPlayerExited += OnPlayerExited;
		player.onGrailMapOpened += OnGrailMapOpened;
		grail.onGrailTaken += OnGrailTaken;

		//read history of points
		if (PlayerPrefs.HasKey (DIGGING_MAP)) {
			points.AddRange( PlayerPrefsX.GetVector3Array(DIGGING_MAP) );
		}
		
		StartScenario();
	}



	void OnPlayerExited(Player obj) {
		// Points dug in this session are written only here, on exit.
		PlayerPrefsX.SetVector3Array (DIGGING_MAP, points.ToArray ());
	}



	void OnGrailMapOpened( Player player ) {
		var screen = ScreenController.Find<GrailMapScreen>();
		screen.Show();
	}



	void OnGrailTaken( Grail grail ) {
		Complete();
	}



	public override void Complete() {
		finished = true;

		//add score
		Highscores.AddHighscore(player.rank, player.score, world.worldTime.days);
		
		hud.finalDialog.onClosed += OnDialogClosed;
		hud.finalDialog.Show(true, player.score);

		SoundManager.PlayClip (SoundManager.Clip.Victory);

		base.Complete ();
	}
	
	public override void Fail() {
		finished = true;
		
		hud.finalDialog.onClosed += OnDialogClosed;
		hud.finalDialog.Show(false, player.score);
		
		SoundManager.PlayClip(SoundManager.Clip.Defeat);
		
		base.Fail ();
	}



	void OnNextDay( WorldTime worldTime ) {
		// Example: with 800 days allowed and 795 elapsed, 5 days are shown; at 800 the value
		// reaches 0 and Fail runs.
		var value = days - worldTime.days;

		hud.playerStatusBar.days = value;
		hud.playerStatusBar.day = worldTime.day;

		if ( value <= 0 ) 
			Fail ();
	}
	
	void OnDialogClosed( Dialog dialog ) {
		dialog.onClosed -= OnDialogClosed;
		player.Quit();
	}



	public void DigGrail( Vector3 point ) {
		if ( grail.Dig(point) ) {
			Complete ();
		}
		else {	
			points.Add(point);
			hud.messageDialog.Show(MESSAGE, NOTHING_FOUND);
		
			// A miss passes diggingTime * TURNS_PER_DAY to NextTurn, which is 70 with the default value.
			world.worldTime.NextTurn (diggingTime * WorldTime.TURNS_PER_DAY);
		}
	}



	public bool CheckPoint( Vector3 point ) {
		for (int i = 0; i < points.Count; i++) {	
			// Points are compared by grid cell, so false means this cell was already dug.
			if ( world.GetLocationInWorld(point).Equals( world.GetLocationInWorld (points[i]) ) ) {
				return false;
			}
		}

		return true;
	}
}
