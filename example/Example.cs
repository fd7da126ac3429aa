// Does Unity's part for the game's scripts on the engine stand-in of stubs/: builds the scenes
// 0 "Endless" and 1 "Level1", runs the frames at 60 a second, feeds the finger and routes the
// game-over panel's buttons. Commands on standard input, one a line; a status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Each scene load makes a new snake, and the commands move the game on only in whole frames of one
/// sixtieth of a second.
/// </summary>
public static class Example
{
	/// <summary>
	/// Build sets this on every scene load, including loads the game asks for itself. After a
	/// reload it names a new snake, so a reference taken earlier points at the old, discarded one.
	/// </summary>
	public static PlayerScript player;
	static readonly Color white = new Color (1, 1, 1, 1);
	static readonly Color[] colours = { new Color (1, 0, 0, 1), new Color (0, 0, 1, 1), new Color (0, 1, 0, 1), new Color (1, 1, 0, 1) };
	static readonly string[] names = { "Red", "Blue", "Green", "Yellow" };

	static void Main (string[] args)
	{
		// Makes the status lines print vectors with a decimal point whatever the machine's locale,
		// since Vector3.ToString formats through the current culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Any first argument other than exactly "Level1", or none, starts scene 0.
		Start (args.Length > 0 && args [0] == "Level1" ? 1 : 0);
		Console.WriteLine (Status ());
		for (string line; (line = Console.ReadLine ()) != null;)
			Console.WriteLine (Do (line));
	}

	public static void Start (int scene)
	{
		// The names and the builder are registered before Load, which calls the builder at once;
		// the names also feed SceneManager.GetActiveScene for the status line.
		Engine.sceneNames = new[] { "Endless", "Level1" };
		Engine.buildScene = Build;
		// Time and Input are static. Without this reset, a run started after another, as in the
		// tests, could begin with time stopped by a game over or with the finger still down.
		Time.timeScale = 1;
		Input.held = false;
		Engine.Load (scene);
		// One frame, so that every script's Start has run before the first status line is read.
		Engine.Frame (1 / 60f);
	}

	public static string Do (string line)
	{
		// The second word, when present and a number, is the argument; otherwise it is 0, so
		// "wait" alone runs no frames and "move" alone puts the finger at the screen's left edge.
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string word = words.ElementAtOrDefault (1);
		float value = float.TryParse (word, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
		switch (words.FirstOrDefault ()) {
		// A tap sets pressed as well as held and falls into move, so the finger is at X in the
		// frame that sees the press. Frame clears pressed at its end, so only that one frame sees
		// it.
		case "down":
			Input.held = Input.pressed = true;
			goto case "move";
		case "move":
			Input.mousePosition = new Vector3 (value, 400, 0);
			Engine.Frame (1 / 60f);
			break;
		case "up":
			Input.held = false;
			Engine.Frame (1 / 60f);
			break;
		case "wait":
			// Seconds become rounded frames: wait 0.1 runs 6 frames, wait 0.05 runs 3. Game time
			// moves by these frames times the time scale, so while time is stopped no game time
			// passes.
			for (int i = 0; i < Math.Round (value * 60); i++)
				Engine.Frame (1 / 60f);
			break;
		case "press":
			// Buttons are reachable only while the game-over panel is shown; otherwise press just
			// reports the status.
			if (!player.GameOver.activeSelf)
				break;
			// The star button is honoured only while interactable, as a disabled button ignores a
			// click.
			if (word == "star" && StarButton.interactable)
				player.StarRevive ();
			if (word == "video")
				player.WatchVideoRevive ();
			if (word == "giveup")
				player.GettingDead ();
			break;
		case "look":
			var view = Camera.main.transform.position;
			// Lists enabled sprites within 3 units across and 5.2 up or down of the camera.
			// Prefabs are out of the scene and inactive objects are not found, so neither is
			// listed.
			foreach (var s in UnityEngine.Object.FindObjectsOfType<SpriteRenderer> ())
				if (s.enabled && Math.Abs (s.transform.position.x - view.x) < 3 && Math.Abs (s.transform.position.y - view.y) < 5.2f)
					Console.WriteLine ($"  {s.gameObject.name} [{s.tag}] {Name (s.color)} at {s.transform.position}");
			break;
		default:
			// An unknown or empty command runs no frame and returns this help instead of a status.
			return "commands: down X, move X, up, wait S, press star|video|giveup, look";
		}
		return Status ();
	}

	/// <summary>
	/// What the screen shows, read from the scene.
	/// </summary>
	public static string Status ()
	{
		var p = player;
		// Needs Start to have run, as player is read without a null check.
		var status = $"{SceneManager.GetActiveScene ().name}: snake{(p.gameObject.activeSelf ? "" : " (gone)")} {Name (p.GetComponent<SpriteRenderer> ().color)} at {p.transform.position}, score {p.WhiteScore.text}, stars {p.StarText.text}, best {p.HighScore.text}";
		if (p.timer.gameObject.activeSelf)
			status += ", power-up " + p.timer.text;
		if (p.GameOver.activeSelf)
			status += $", game over \"{p.YourScore.text}\", star revive {(StarButton.interactable ? "on" : "off")}";
		if (p.LevCompAnim.activeSelf)
			status += ", level complete";
		return status;
	}

	/// <summary>
	/// Index 1 is the StarButton because Build adds VideoButton, StarButton, GiveUpButton and
	/// YourScore in that order; reordering them changes what this reads.
	/// </summary>
	static Button StarButton => player.GameOver.transform.GetChild (1).GetComponent<Button> ();

	static string Name (Color c)
	{
		// Matches red, green and blue only, so alpha never hides the colour, and any colour
		// outside the four reads as White. Any alpha below 1 is reported: (0, 0, 1, 0.5) gives
		// "Blue (half alpha)".
		int i = Array.FindIndex (colours, k => k.r == c.r && k.g == c.g && k.b == c.b);
		return (i < 0 ? "White" : names [i]) + (c.a < 1 ? " (half alpha)" : "");
	}

	/// <summary>
	/// Engine.Load calls this after emptying the scene, so each load builds every object anew. The
	/// snake's first children come in a fixed order, Head, Tail, Trail and Glow, which other code
	/// reaches by index.
	/// </summary>
	static void Build (int scene)
	{
		// Tagged, so Sprite also gives the snake a collider; it starts 3 below the origin.
		var p = player = Sprite ("Snake", null, 0, -3, 0.3f, 0.3f, white, "Player").AddComponent<PlayerScript> ();
		var snake = p.transform;
		Obj ("Head", snake, 0, 0.1f);
		Obj ("Tail", snake, 0, -0.1f);
		Add<TrailRenderer> ("Trail", snake);
		Sprite ("Glow", snake, 0, 0, 0.3f, 0.3f, white);
		var pool = Obj ("Particle", null).transform;
		for (int i = 0; i < 8; i++)
			Add<ParticleSystem> ("Spark", pool).gameObject.SetActive (false);
		var cam = Add<Camera> ("Main Camera");
		cam.gameObject.tag = "MainCamera";
		// With the snake at y -3, the camera starts 3 units above it, the offset Camera2DFollow
		// then keeps.
		cam.transform.position = new Vector3 (0, 0, -10);
		cam.gameObject.AddComponent<Camera2DFollow> ().target = snake;
		p.RanCol = colours;
		p.StarText = Add<Text> ("StarText");
		p.HighScore = Add<Text> ("HighScore");
		p.WhiteScore = Add<Text> ("WhiteScore");
		p.WhiteScore.text = p.HighScore.text = "0";
		p.timer = Add<Text> ("timer");
		p.timer.gameObject.SetActive (false);
		p.GameOver = Obj ("GameOver", null);
		Add<Button> ("VideoButton", p.GameOver.transform);
		var starButton = Add<Button> ("StarButton", p.GameOver.transform).transform;
		Add<Text> ("StarLabel", starButton);
		Add<Image> ("StarIcon", starButton);
		Add<Button> ("GiveUpButton", p.GameOver.transform);
		p.YourScore = Add<Text> ("YourScore", p.GameOver.transform);
		p.GameOver.SetActive (false);
		p.StarAnim = Obj ("StarAnim", null);
		p.StarAnim.SetActive (false);
		p.LevCompAnim = Obj ("LevCompAnim", null);
		p.LevCompAnim.SetActive (false);
		p.Title = Add<Animator> ("Title");
		p.LoadedObjects = new List<GameObject> ();
		// Each Prefab call takes its object out of the scene, so it is never found, run or
		// collided; only clones made from it take part.
		p.Tral = Prefab (Add<TrailRenderer> ("Tral").gameObject);
		p.ObstacleSound = Prefab (Add<ParticleSystem> ("ObstacleSound").gameObject);
		p.Obstacles = Prefab (Add<ParticleSystem> ("Obstacles").gameObject);
		p.Score1 = Prefab (Obj ("Score1", null));
		p.Score2 = Prefab (Obj ("Score2", null));
		p.LevComp = Prefab (Obj ("LevComp", null));
		var comet = Sprite ("Comet", null, 0, 2, 0.2f, 0.2f, white).AddComponent<TrignometricTanMovement> ();
		comet.Distance = new Vector3 (0.5f, 0, 0);
		comet.MovementFrequency = new Vector3 (0.5f, 0, 0);
		if (scene == 0) {
			Add<Animator> ("LevelSwipeUp");
			Add<EventSystem> ("EventSystem");
			// The store sits 30 units right, out of the view and the snake's reach. Section i has
			// a row shifted by i, a star at (1.95, 3) and a gate 8 up in colour (i + 1) % 4, so
			// section 0's gate is Blue; only section 0 has a power-up.
			var store = Obj ("ObsStore", null, 30, 0).transform;
			for (int i = 0; i < 5; i++) {
				var section = Obj ("Section" + i, store).transform;
				Row (section, 0, i);
				Star (section, 1.95f, 3);
				if (i == 0)
					PowerUp (section, 0, 4.5f);
				Gate (section, 8, (i + 1) % 4);
			}
		} else {
			// The level colour sprite sits 100 units below the start, out of sight.
			p.LevCol = Sprite ("LevelColour", null, 0, -100, 1, 1, colours [0]).GetComponent<SpriteRenderer> ();
			// Level1 is one fixed run: rows at 3, 11 and 15, each red at x -1.95, a star and a
			// power-up on that same column, then a Blue gate at 19.
			Row (null, 3, 0);
			Star (null, -1.95f, 5);
			PowerUp (null, -1.95f, 6.5f);
			Row (null, 11, 0);
			Row (null, 15, 0);
			Gate (null, 19, 1);
		}
	}

	/// <summary>
	/// One obstacle of each colour across the screen, so that a row can always be passed.
	/// </summary>
	static void Row (Transform parent, float y, int shift)
	{
		// Centres at -1.95, -0.65, 0.65 and 1.95 with width 1.3 make touching blocks from -2.6 to
		// 2.6. With shift 1 the colours left to right are Blue, Green, Yellow and Red.
		for (int i = 0; i < 4; i++)
			Sprite ("Obstacle", parent, -1.95f + 1.3f * i, y, 1.3f, 0.4f, colours [(i + shift) % 4], "Obstacle");
	}

	static void Star (Transform parent, float x, float y)
	{
		var star = Sprite ("Star", parent, x, y, 0.4f, 0.4f, white, "Star");
		star.AddComponent<AudioSource> ();
		Add<ParticleSystem> ("Sparkle", star.transform);
		var bob = star.AddComponent<TrignometricMovement> ();
		bob.Distance = new Vector3 (0.2f, 0.2f, 0);
		bob.MovementFrequency = new Vector3 (3, 3, 0);
		bob.circular = true;
	}

	static void PowerUp (Transform parent, float x, float y)
	{
		var pulse = Sprite ("PowerUp", parent, x, y, 0.5f, 0.5f, white, "PowerUp").AddComponent<TrignometricScale> ();
		pulse.ScaleLimit = new Vector3 (0.1f, 0.1f, 0);
		pulse.ScaleFrequency = new Vector3 (4, 4, 0);
	}

	static void Gate (Transform parent, float y, int colour)
	{
		// The gate's tag is its colour's name, and at 6 wide it spans the whole width. Its first
		// child is the Burst particle system, and the two posts follow at 1 and 2.
		var gate = Sprite ("Gate", parent, 0, y, 6, 0.3f, colours [colour], names [colour]);
		gate.AddComponent<AudioSource> ();
		Add<ParticleSystem> ("Burst", gate.transform);
		Sprite ("LeftPost", gate.transform, -2.9f, 0, 0.2f, 0.5f, colours [colour]);
		Sprite ("RightPost", gate.transform, 2.9f, 0, 0.2f, 0.5f, colours [colour]);
		var swing = gate.AddComponent<TrignometricRotation> ();
		swing.AngleLimit = new Vector3 (0, 0, 5);
		swing.RotationFrequency = new Vector3 (0, 0, 2);
	}

	static GameObject Obj (string name, Transform parent, float x = 0, float y = 0)
	{
		var g = new GameObject (name);
		// The parent is set first, then localPosition, so x and y are measured from the parent.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}

	/// <summary>
	/// A sprite of the given size; a tagged one also gets a collider.
	/// </summary>
	static GameObject Sprite (string name, Transform parent, float x, float y, float width, float height, Color colour, string tag = null)
	{
		var g = Obj (name, parent, x, y);
		g.transform.localScale = new Vector3 (width, height, 1);
		g.AddComponent<SpriteRenderer> ().color = colour;
		if (tag != null) {
			g.tag = tag;
			g.AddComponent<Collider2D> ();
		}
		return g;
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new () => Obj (name, parent).AddComponent<T> ();

	/// <summary>
	/// A prefab is an asset, not part of the scene: it is only cloned.
	/// </summary>
	static GameObject Prefab (GameObject g)
	{
		// Only the root entry goes: the object's children stay attached to it, and its clones are
		// new GameObjects, so they join the scene.
		Engine.roots.Remove (g.transform);
		return g;
	}
}
