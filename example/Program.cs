// The start: does the engine's part for the game's scripts. It lays out the two levels (Unity would
// load them from scene files, which are not written), runs the frames and takes the player's input
// as typed lines: wait S, tap NAME, swipe up|left|right, escape, touch TAG TAG.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Every simulated frame advances game time by this step, so "wait 1" runs 30 frames, and each
	/// tap, escape or touch adds one frame.
	/// </summary>
	const float FrameLength = 1 / 30f;
	/// <summary>
	/// The order fixes the level indices: Engine.Begin lays out index 0, the menu, and
	/// Application.LoadLevel with a name finds a level only by one of these exact strings.
	/// </summary>
	static readonly (string name, Action layOut)[] levels = { ("MainManu", () => LayOut(Menu)), ("ArcharRun", () => LayOut(Game)) };
	/// <summary>
	/// Maps each tappable object to the handler a tap calls; LayOut empties it, so it holds only
	/// the current level's buttons, hidden ones included.
	/// </summary>
	static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
	/// <summary>
	/// Holds the current level's labels, which Screen prints while they are active.
	/// </summary>
	static readonly List<UILabel> labels = new List<UILabel>();
	/// <summary>
	/// LayOut sets this when Engine switches level, and Screen clears it, so the first Screen after
	/// a switch runs one frame before it prints.
	/// </summary>
	static bool laidOut;

	public static void Main() => Run(Console.In, Console.Out);

	/// <summary>
	/// Stops at the end of input, or once a script calls Application.Quit, which sets Engine.quit.
	/// </summary>
	public static void Run(TextReader input, TextWriter writer)
	{
		Begin(writer);
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
			Do(line);
	}

	/// <summary>
	/// Engine.Begin resets all state and lays out the menu; Screen then prints it.
	/// </summary>
	public static void Begin(TextWriter writer)
	{
		Engine.Begin(writer, levels);
		Screen();
	}

	public static void Do(string line)
	{
		// Runs of spaces are dropped, so an empty line gives a null command and falls through to
		// the usage text.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
			case "wait":
				// Seconds become whole frames, read with a dot as the decimal point: 0.9 / (1/30)
				// = 27 frames, while 0.01 rounds to 0 and runs none.
				for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameLength); i > 0; i--)
					Engine.Frame(FrameLength);
				break;
			// Only active buttons with the name count, and the first one added wins: Replay exists
			// on both the pause and dead panels, and whichever panel is showing answers.
			case "tap":
				// NGUI sends the button OnClick, then calls the handler wired to it.
				var button = buttons.Keys.FirstOrDefault(b => b.activeInHierarchy && b.name == w[1]);
				if (button == null)
				{
					Engine.output.WriteLine("no button " + w[1]);
					return;
				}
				button.SendMessage("OnClick");
				buttons[button]();
				// The handler may ask for another level, and Engine.Frame switches levels only at
				// its end, so this frame lets Screen show the change.
				Engine.Frame(FrameLength);
				break;
			case "swipe":
				// Each swipe starts at (200, 200) and moves 100 units: up goes to (200, 300) and
				// left to (100, 200), while any other word, right included, goes to (300, 200).
				var to = w[1] == "up" ? new Vector2(200, 300) : new Vector2(w[1] == "left" ? 100 : 300, 200);
				// Each phase gets its own frame, because Engine.Frame empties Input.touches when
				// it ends; the frame after the loop runs with no touch.
				foreach (var touch in new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(200, 200) },
					new Touch { phase = TouchPhase.Moved, position = to }, new Touch { phase = TouchPhase.Ended, position = to } })
				{
					Input.touches = new[] { touch };
					Engine.Frame(FrameLength);
				}
				Engine.Frame(FrameLength);
				break;
			case "escape":
				// Engine.Frame clears keyDown at its end, so Input.GetKeyDown sees Escape for this
				// one frame only.
				Engine.keyDown = KeyCode.Escape;
				Engine.Frame(FrameLength);
				break;
			case "touch":
				// Each tag picks its nearest active object, so "touch Horse Hurdle" hits the
				// closest hurdle rather than any hurdle.
				var a = Nearest(w[1]);
				var b = Nearest(w[2]);
				if (a == null || b == null)
				{
					Engine.output.WriteLine("nothing tagged " + (a == null ? w[1] : w[2]));
					return;
				}
				Engine.Contact(a, b);
				Engine.Frame(FrameLength);
				break;
			default:
				Engine.output.WriteLine("wait S | tap NAME | swipe up|left|right | escape | touch TAG TAG");
				// Unknown commands and the failed lookups above return before Screen, so they
				// print one line and run no frame.
				return;
		}
		Screen();
	}

	// The active object with the tag that lies nearest the runner.
	static GameObject Nearest(string tag)
	{
		// With no active runner, as in the menu, distances are measured from the origin.
		var runner = GameObject.Find("spinScene");
		var at = runner ? runner.transform.position : new Vector3();
		// OrderBy keeps creation order among equal distances; when no active object has the tag,
		// the result is null.
		return GameObject.FindGameObjectsWithTag(tag).OrderBy(o => Vector3.Distance(o.transform.position, at)).FirstOrDefault();
	}

	// A level just laid out is first seen after its first frame.
	static void Screen()
	{
		// The extra frame lets Start run first; the level name comes from Application.loadedLevel,
		// which Engine sets on each switch.
		if (laidOut)
			Engine.Frame(FrameLength);
		laidOut = false;
		Engine.output.WriteLine("== " + levels[Application.loadedLevel].name);
		Engine.output.WriteLine("labels: " + string.Join(" ", labels.Where(l => l.gameObject.activeInHierarchy).Select(l => l.gameObject.name + "=" + l.text)));
		Engine.output.WriteLine("buttons: " + string.Join(" ", buttons.Keys.Where(b => b.activeInHierarchy).Select(b => b.name)));
		var runner = GameObject.Find("spinScene");
		if (runner)
		{
			var p = runner.GetComponent<player>();
			bool dead = p.ArcherDie || GameObject.FindGameObjectWithTag("Horse").GetComponent<HorseScript>().Die;
			// Invariant formatting keeps a dot as the decimal point on any machine culture; x and
			// z are shown to two places.
			Engine.output.WriteLine(FormattableString.Invariant($"speed {p.speed} x {runner.transform.position.x:0.00} z {runner.transform.position.z:0.00} dead {(dead ? "yes" : "no")}"));
		}
	}

	static GameObject Child(GameObject parent, string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		// Set after parenting, because the parent setter keeps the world position and would leave
		// the child offset; x, y and z are relative to the parent.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Button(GameObject panel, string name, Action onClick)
	{
		var b = Child(panel, name);
		buttons[b] = onClick;
		return b;
	}

	static UILabel Label(GameObject panel, string name)
	{
		var l = Child(panel, name).AddComponent<UILabel>();
		labels.Add(l);
		return l;
	}

	/// <summary>
	/// A trigger collider makes Engine.Contact send OnTriggerEnter to both sides instead of
	/// OnCollisionEnter.
	/// </summary>
	static GameObject Trigger(GameObject go)
	{
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	static GameObject Sound(GameObject go)
	{
		go.AddComponent<AudioSource>();
		go.AddComponent<Soundoff>();
		return go;
	}

	// A level's buttons and labels replace the last level's.
	static void LayOut(Action level)
	{
		// Engine.SwitchLevel calls this after killing every object, so without the clears both
		// registries would keep dead objects.
		laidOut = true;
		buttons.Clear();
		labels.Clear();
		level();
	}

	static void Menu()
	{
		var menu = Child(null, "Menu");
		var click = menu.AddComponent<ButtonClick>();
		var sounds = menu.AddComponent<MainManuSounds>();
		var quit = menu.AddComponent<QuitScript>();
		quit.ui = Child(null, "ui");
		Button(quit.ui, "Play", click.Play);
		Button(quit.ui, "MoreGames", click.MoreGames);
		Button(quit.ui, "RateUs", click.RateUs);
		Button(quit.ui, "DAR2", click.DAR2);
		// Chained assignment hands both components the same button object.
		click.musicon = sounds.musicon = Button(quit.ui, "MusicOn", click.MusicOn);
		click.musicoff = sounds.musicoff = Button(quit.ui, "MusicOff", click.MusicOff);
		click.soundon = sounds.soundon = Button(quit.ui, "SoundOn", click.SoundOn);
		click.soundoff = sounds.soundoff = Button(quit.ui, "SoundOff", click.SoundOff);
		quit.quitUI = Child(null, "quitUI");
		Button(quit.quitUI, "Yes", click.Yes);
		Button(quit.quitUI, "No", click.No);
		// Starts hidden, so Yes and No cannot be tapped until something activates quitUI.
		quit.quitUI.SetActive(false);
		Child(null, "GoogleAnalytics").AddComponent<GoogleAnalytics>();
	}

	static void Game()
	{
		// Screen finds the runner by the name spinScene; the horse and archer are its children, so
		// they move with it.
		var spin = Sound(Child(null, "spinScene", "Spinscene"));
		var run = spin.AddComponent<player>();
		spin.AddComponent<TilesCreates>();
		var horse = Sound(Child(spin, "horse", "Horse"));
		var horseScript = horse.AddComponent<HorseScript>();
		horse.AddComponent<BoxCollider>().center = new Vector3(0, 1.6f, 0);
		horse.AddComponent<Rigidbody>();
		horse.AddComponent<Animation>();
		var bone = horse;
		// Each bone nests under the one before, building the chain horse/Bip01/Bip01 Pelvis/Bip01
		// Spine/Bip01 Spine1, which Transform.Find can walk by path.
		foreach (var name in new[] { "Bip01", "Bip01 Pelvis", "Bip01 Spine", "Bip01 Spine1" })
			bone = Child(bone, name);
		var archer = Child(spin, "archer", "archer");
		archer.AddComponent<Animation>();
		run.RightHand = Child(archer, "RightHand", "Untagged", 0.3f, 0.5f, 0.5f);
		Trigger(Child(spin, "Magnetpoint", "Magnetpoint", 0, 2, 4)).AddComponent<MagnetpointScipt>();
		Child(spin, "CoinMove", "CoinMove", 0, 12, 10);
		run.horse = horse.transform;
		run.archer = archer.transform;
		horseScript.archer = archer;
		run.PrevoiusSpeedHorse = 20;
		run.SpeedLeftRight = 15;
		run.movementposition = 3.2f;

		var general = Child(null, "General Script", "GeneralScript");
		var score = general.AddComponent<ScoreGame>();
		var path = general.AddComponent<PathGeneration>();
		var click = general.AddComponent<ButtonClick>();
		var pause = general.AddComponent<PauseScript>();
		// Name and tag are the same, so these objects can be found by tag.
		foreach (var tag in new[] { "audiocoin", "AudioHorseRunning", "AudioPlayerDeath" })
			Sound(Child(null, tag, tag));

		var control = Child(null, "GameControl");
		Button(control, "pause", click.pause);
		Button(control, "Arrow", run.ArrowFunction);
		score.Scorelable = Label(control, "Scorelable");
		score.Gemslable = Label(control, "Gemslable");
		score.keylabel = Label(control, "keylabel");
		score.GX1 = Child(control, "GX1");
		score.GX2 = Child(control, "GX2");
		var paused = Child(null, "PauseButton");
		Button(paused, "Resume", click.Resume);
		Button(paused, "Replay", click.Replay);
		Button(paused, "MainMenu", click.MainMenu);
		var dead = Child(null, "DeadControl");
		Button(dead, "Replay", click.Replay);
		Button(dead, "Menu", click.Menu);
		score.Scorelbl = Label(dead, "Scorelbl");
		score.Gemslbl = Label(dead, "Gemslbl");
		// Sits at the root rather than on a panel, so hiding GameControl, PauseButton or
		// DeadControl never hides it.
		var saveme = Button(null, "SaveMebtn", score.SaveMeFunction);
		// Hidden at the start; their buttons stay registered but cannot be tapped until they are
		// shown.
		paused.SetActive(false);
		dead.SetActive(false);
		saveme.SetActive(false);
		score.GameControl = click.GameControl = pause.GameControl = control;
		click.PauseButton = pause.PauseButton = paused;
		score.DeadControl = dead;
		score.SaveMebtn = click.saveme = saveme;
		Child(null, "GoogleAnalytics").AddComponent<GoogleAnalytics>();

		// Prefabs: blank placeholders under one inactive parent.
		var prefabs = Child(null, "Prefabs");
		// The inactive parent makes every prefab inactive in the hierarchy, so finds, tag searches
		// and Update all skip them; Object.Instantiate copies a prefab to the root and activates
		// the copy.
		prefabs.SetActive(false);
		// Unlike the others, this tile is laid at the root and is active, so it is part of the
		// track from the start.
		path.StraightTile = Tile(null, "StraightTile", "StraightTile", false);
		path.StraightFirstTile = 5;
		// Twelve straight variants: index 0, "straight0", and index 11, "dungeoncorridor_1", are
		// clear, while indices 1 to 10 carry a hurdle.
		path.Straight = Enumerable.Range(0, 12).Select(i => Tile(prefabs, i == 11 ? "dungeoncorridor_1" : "straight" + i, "StraightTile", i >= 1 && i <= 10)).ToArray();
		// The first corridor piece is clear; the second has a hurdle.
		path.Corridor = new[] { Tile(prefabs, "grandroom_corridorpiece_1", "CorridorPiece", false), Tile(prefabs, "corridor", "CorridorPiece", true) };
		path.CrossRoad = Tile(prefabs, "crossroad", "CrossRoad", false);
		var zombie = Trigger(Child(prefabs, "zombie", "Zombie"));
		zombie.AddComponent<ZombieScript>();
		zombie.AddComponent<Animation>();
		path.Zombie = new[] { zombie };
		path.GemsStraightTile = Gems(prefabs, "GemsStraight");
		path.GemsCorridortTile = Gems(prefabs, "GemsCorridor");
		path.Magnet = Trigger(Child(prefabs, "Magnet", "Magnet"));
		path.SaveMe = Trigger(Child(prefabs, "SaveMe", "SaveMe"));
		path.Speedup = Trigger(Child(prefabs, "Speedup", "Speedup"));
		path.Multiplier = Trigger(Child(prefabs, "Multiplier", "Multiplier"));
		run.Arrow = Trigger(Child(prefabs, "Arrow", "Arrow"));
	}

	/// <summary>
	/// The tile's own collider is not a trigger, and neither is the horse's, so touching them
	/// together gives OnCollisionEnter; any hurdle sits 5 ahead as a trigger.
	/// </summary>
	static GameObject Tile(GameObject parent, string name, string tag, bool hurdle)
	{
		var tile = Child(parent, name, tag);
		tile.AddComponent<TilesScript>();
		tile.AddComponent<BoxCollider>();
		if (hurdle)
			Trigger(Child(tile, "hurdle", "Hurdle", 0, 0, 5));
		return tile;
	}

	static GameObject Gems(GameObject parent, string name)
	{
		var group = Child(parent, name);
		group.AddComponent<GemsParentDelete>();
		// Three gems, one unit up, at z 0, 3 and 6.
		for (int i = 0; i < 3; i++)
			Trigger(Child(group, "BlueGem", "BlueGem", 0, 1, i * 3)).AddComponent<BlueGems>();
		return group;
	}
}
