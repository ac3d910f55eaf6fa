// The host: plays Unity's part. It builds the scenes the game loads by name, runs frames, turns
// typed commands into touches and keys through the stand-in's Input, and reports the texts shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class GameHost
{
	/// <summary>
	/// Twenty unchanged frames at Engine.frameTime 0.05 is one second of game time without change.
	/// </summary>
	const int SETTLE_FRAMES = 20;
	/// <summary>
	/// Caps one settle at 4000 × 0.05 = 200 seconds of game time, even if the screen never stops
	/// changing.
	/// </summary>
	const int MAX_FRAMES = 4000;

	/// <summary>
	/// Holds the "path=text" lines visible at the last Report. Report uses them so that it prints
	/// only texts that are new or have changed.
	/// </summary>
	HashSet<string> shownTexts = new HashSet<string>();

	/// <summary>
	/// Becomes true once Engine.stopMessage is set, either by quit or by loading a scene that was
	/// never registered.
	/// </summary>
	public bool stopped { get { return Engine.stopMessage != null; } }

	public IEnumerable<string> Start(int seed = 1)
	{
		// Reset clears every object, pending call and stored pref before seeding, so each start
		// with the same seed replays the same way.
		Engine.Reset();
		UnityEngine.Random.InitState(seed);
		Engine.RegisterLevel("Map0", MapScene.Build);
		Engine.RegisterLevel("Battle", BattleScene.Build);
		// LoadLevel only marks Map0 as pending. The first Engine.Frame inside Settle builds it.
		Application.LoadLevel("Map0");
		Settle();
		return Report();
	}

	/// <summary>Runs one command and returns the lines it prints.</summary>
	public List<string> Run(string command)
	{
		// A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of blanks.
		var words = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Once the game has stopped, every command prints nothing.
		if (words.Length == 0 || stopped)
			return new List<string>();
		try
		{
			switch (words[0])
			{
			// A tap is a touch that begins and ends at the same screen point.
			case "tap":
				Touch(ScreenPoint(words[1]), ScreenPoint(words[1]));
				break;
			case "drag":
				Touch(ScreenPoint(words[1]), ScreenPoint(words[2]));
				break;
			case "go":
				// go X Z takes the cell on the ground plane (y = 0) and projects it through
				// Camera.main to a screen point, then touches there.
				var cell = new Vector3(Number(words[1]), 0, Number(words[2]));
				var point = MapCamera().WorldToScreenPoint(cell);
				Touch(point, point);
				break;
			case "key":
				if (words[1] != "escape")
					return new List<string> { "Unknown key: " + words[1] };
				// Escape is held for exactly one frame and released on the next, then the host
				// settles.
				Input.SetKeyDown(KeyCode.Escape);
				Engine.Frame();
				Input.SetKeyUp(KeyCode.Escape);
				Engine.Frame();
				Settle();
				break;
			case "wait":
				// Runs seconds / frameTime frames, so wait 1 runs 20 frames. Unlike the other
				// commands it does not settle afterwards, so the report shows the screen after
				// exactly that time.
				for (int i = 0; i < Number(words[1]) / Engine.frameTime && !stopped; i++)
					Engine.Frame();
				break;
			case "look":
				return Look();
			case "quit":
				Engine.Quit();
				break;
			default:
				return new List<string> { "Commands: tap PATH, drag PATH PATH, go X Z, key escape, wait SECONDS, look, quit" };
			}
		}
		catch (HostException e)
		{
			// A path that is missing, hidden or ambiguous becomes the reply instead of a report.
			return new List<string> { e.Message };
		}
		return Report();
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Sends Began, then five Moved touches at 20%, 40% and so on up to 100% of the way when the
	/// points differ, then Ended. Each touch gets its own frame, and the host settles at the end.
	/// </summary>
	void Touch(Vector3 from, Vector3 to)
	{
		Input.SetTouch(from, TouchPhase.Began);
		Engine.Frame();
		if (from != to)
		{
			for (int i = 1; i <= 5; i++)
			{
				Input.SetTouch(Vector3.Lerp(from, to, i / 5f), TouchPhase.Moved);
				Engine.Frame();
			}
		}
		Input.SetTouch(to, TouchPhase.Ended);
		Engine.Frame();
		Settle();
	}

	/// <summary>Runs frames until the texts and places on screen stay the same for a while and no call
	/// is scheduled (a battle's unit thinking or acting).</summary>
	void Settle()
	{
		string last = null;
		int same = 0;
		for (int i = 0; i < MAX_FRAMES && same < SETTLE_FRAMES && !stopped; i++)
		{
			Engine.Frame();
			string now = Signature();
			// Counts consecutive frames with an identical signature and no pending Invoke. Any
			// change, or a scheduled call, resets the count to 0.
			same = now == last && !Busy() ? same + 1 : 0;
			last = now;
		}
	}

	static bool Busy()
	{
		// IsInvoking is true while a MonoBehaviour has a call scheduled with Invoke, so a pending
		// action keeps the host running frames.
		return Engine.allObjects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Any(m => m.IsInvoking());
	}

	static string Signature()
	{
		// Positions come from Vector3.ToString with one decimal, so a motion too small to change
		// the rounded value counts as still.
		return string.Join("|", Visible<UIText>().Select(t => t.text))
			+ string.Join("|", Engine.allObjects.Select(o => o.transform.position.ToString()));
	}

	List<string> Report()
	{
		var lines = new List<string>();
		var now = new HashSet<string>();
		foreach (var text in Visible<UIText>())
		{
			string line = Path(text.gameObject) + "=" + text.text;
			now.Add(line);
			// Prints a text only if its path and content were not both shown last time. Empty
			// texts are never printed.
			if (!shownTexts.Contains(line) && !string.IsNullOrEmpty(text.text))
				lines.Add(text.text);
		}
		// The set is replaced rather than extended, so a text that is hidden and then shown again
		// is printed again.
		shownTexts = now;
		if (stopped)
			lines.Add(Engine.stopMessage);
		return lines;
	}

	/// <summary>Every shown controller, the texts shown, the grail map's uncovered pieces, and where the hero or each living unit stands.</summary>
	List<string> Look()
	{
		var lines = new List<string>();
		foreach (var controller in Visible<UIController>())
			lines.Add("[" + Path(controller.gameObject) + "]");
		foreach (var text in Visible<UIText>())
			if (!string.IsNullOrEmpty(text.text))
				lines.Add("  " + Path(text.gameObject) + ": " + text.text);
		foreach (var puzzle in Visible<UIPuzzle>())
			lines.Add("  " + Path(puzzle.gameObject) + ": " + puzzle.elements.Count(e => !e.meshRenderer.enabled) + " of " + puzzle.elements.Length + " pieces uncovered");
		foreach (var hero in Engine.allObjects.SelectMany(o => o.GetComponents<Hero>()))
			lines.Add("Hero at " + Cell(hero.position) + (hero.ship != null ? " aboard the ship" : ""));
		// Dead creatures are skipped. The stack whose turn it is gets ", to act".
		foreach (var creature in Engine.allObjects.SelectMany(o => o.GetComponents<Creature>()).Where(c => c.alive))
			lines.Add(creature.faction + " " + creature.name + " x" + creature.count + " at " + Cell(creature.position)
				+ (BattleScenario.Find().activeUnit == creature ? ", to act" : ""));
		// Obstacles in inactive objects are left out.
		foreach (var obstacle in Engine.allObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Obstacle>()))
			lines.Add("Obstacle at " + Cell(obstacle.position));
		return lines;
	}

	static string Cell(Vector3 position)
	{
		// Rounds to the nearest cell: a position of (4.6, 0, 2.4) reads "5 2".
		return Mathf.RoundToInt(position.x) + " " + Mathf.RoundToInt(position.z);
	}

	public static IEnumerable<T> Visible<T>() where T : Component
	{
		return Engine.allObjects.SelectMany(o => o.GetComponents<T>()).Where(c => IsShown(c.transform));
	}

	/// <summary>Shown when active and no element or controller from it up to the root is hidden.</summary>
	public static bool IsShown(Transform transform)
	{
		// An inactive object is hidden whatever its flags say. An active one is hidden if it, or
		// any ancestor, carries a UIElement or UIController whose show is false.
		if (!transform.gameObject.activeInHierarchy)
			return false;
		for (var t = transform; t != null; t = t.parent)
		{
			var element = t.GetComponent<UIElement>();
			if (element != null && !element.show)
				return false;
			var controller = t.GetComponent<UIController>();
			if (controller != null && !controller.show)
				return false;
		}
		return true;
	}

	public static string Path(GameObject gameObject)
	{
		var parent = gameObject.transform.parent;
		// Joins names from the root down, as in UI/Root/BattleHUD/magicButton.
		return parent == null ? gameObject.name : Path(parent.gameObject) + "/" + gameObject.name;
	}

	/// <summary>The shown object whose path is PATH or ends with /PATH.</summary>
	public static GameObject Find(string path)
	{
		// Matching the suffix with a leading slash makes "magicButton" match
		// UI/Root/BattleHUD/magicButton but not a name that only ends in those letters.
		var found = Engine.allObjects.Where(o => Path(o) == path || Path(o).EndsWith("/" + path)).ToList();
		var shown = found.Where(o => IsShown(o.transform)).ToList();
		// Only shown matches count. Exactly one is returned, and several give a list to choose
		// from.
		if (shown.Count == 1)
			return shown[0];
		if (shown.Count > 1)
			throw new HostException("Which one? " + string.Join(", ", shown.Select(Path)));
		// With no shown match, the message tells a hidden object apart from a path that does not
		// exist.
		throw new HostException(found.Count > 0 ? "Not shown: " + path : "No such element: " + path);
	}

	static Vector3 ScreenPoint(string path)
	{
		// UI paths are projected through the UI camera, while go uses Camera.main.
		return UIManager.current.uiCamera.WorldToScreenPoint(Find(path).transform.position);
	}

	static Camera MapCamera()
	{
		return Camera.main;
	}
}

public class HostException : Exception
{
	public HostException(string message) : base(message) {}
}
