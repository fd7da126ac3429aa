using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes of example/ through its commands, as a player would.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Read afresh on each use, since every scene load makes Example.player a new snake; tests that
	/// span a reload keep their own reference.
	/// </summary>
	static PlayerScript P => Example.player;

	/// <summary>
	/// ToList runs every command in order before the last status is taken.
	/// </summary>
	static string Do (params string[] commands) => commands.Select (Example.Do).ToList ().Last ();

	static Color Colour (Component c) => c.GetComponent<SpriteRenderer> ().color;

	/// <summary>
	/// The snake's trail: child 2, also after a gate puts a fresh one there.
	/// </summary>
	static TrailRenderer Trail => P.transform.GetChild (2).GetComponent<TrailRenderer> ();

	static float Y => P.transform.position.y;

	/// <summary>
	/// The nearest obstacle above the snake, of its own colour or of another, not in ObsStore.
	/// </summary>
	static SpriteRenderer Next (bool own) => UnityEngine.Object.FindObjectsOfType<SpriteRenderer> ()
		.Where (s => s.tag == "Obstacle" && s.transform.position.y > Y && s.transform.position.x < 3 && (s.color == Colour (P)) == own)
		.OrderBy (s => s.transform.position.y).FirstOrDefault ();

	/// <summary>
	/// Moves the finger over the target; every tap is made at 540 with the snake at x 0.
	/// </summary>
	static string Aim (Component target) => Do ($"move {540 + target.transform.position.x * 192}");

	static void ClimbsAt (float speed)
	{
		float y = Y;
		Do ("wait 1");
		// Precision 1 rounds both heights to one decimal, so after 60 frames the snake must be
		// within that rounding of y + speed.
		Assert.Equal (y + speed, Y, 1);
	}

	static void Climb (bool own, Func<bool> until)
	{
		// At most 600 rounds of a tenth of a second, about a minute of game time. Each round
		// re-aims at the nearest matching obstacle or, when there is none, just waits.
		for (int i = 0; i < 600 && !until (); i++) {
			if (Next (own))
				Aim (Next (own));
			Do ("wait 0.1");
		}
		Assert.True (until ());
	}

	static SpriteRenderer Crash ()
	{
		Do ("down 540");
		var fatal = Next (false);
		Aim (fatal);
		// Three seconds at 3 units a second carry the snake 9 units up, through the first row.
		Do ("wait 3");
		return fatal;
	}

	[Fact]
	public void EndlessStartColoursTheSnakeAndPlacesOneSection ()
	{
		// Set before Start, as the scene reads them when it starts.
		PlayerPrefs.SetInt ("Star", 7);
		PlayerPrefs.SetInt ("HighScore", 12);
		Example.Start (0);
		var colour = Colour (P);
		Assert.Contains (colour, P.RanCol);
		Assert.Equal (colour, Trail.startColor);
		Assert.Equal (colour, Trail.endColor);
		Assert.Equal (colour, Colour (GameObject.Find ("Glow").transform));
		Assert.Equal ("7 12", P.StarText.text + " " + P.HighScore.text);
		var section = Assert.Single (P.LoadedObjects).transform;
		// One of the five stored sections moves out of ObsStore to the scene root at (0, 5.5),
		// leaving four.
		Assert.Equal (new Vector3 (0, 5.5f, 0), section.position);
		Assert.Null (section.parent);
		Assert.Equal (4, GameObject.Find ("ObsStore").transform.childCount);
	}

	[Fact]
	public void LevelStartTakesTheLevelColour ()
	{
		Example.Start (1);
		var colour = P.LevCol.color;
		Assert.Equal (colour, Colour (P));
		Assert.Equal (colour, Trail.startColor);
		Assert.Equal (colour, Trail.endColor);
		Assert.Equal (colour, Colour (GameObject.Find ("Glow").transform));
	}

	[Fact]
	public void ATapStartsPlayAndTheSnakeClimbsTowardTheFingerWithinBounds ()
	{
		Example.Start (0);
		// The finger touches down at 100, then moves 192 pixels to 292, and the snake is expected
		// one unit right, so movement counts from the touch-down point. Moving on to 1080 adds 788
		// pixels, about 4.1 units, which stops at the 2.65 bound.
		Do ("down 100");
		Assert.Equal ("LevPlay", GameObject.Find ("LevelSwipeUp").GetComponent<Animator> ().trigger);
		Assert.Equal ("Exit", P.Title.trigger);
		Assert.Equal (0, P.transform.position.x, 3);
		Do ("move 292");
		Assert.True (P.transform.up.x > 0 && P.transform.up.y > 0);
		ClimbsAt (3);
		Assert.Equal (1, P.transform.position.x, 2);
		Do ("move 1080", "wait 1");
		Assert.Equal (2.65f, P.transform.position.x);
	}

	[Fact]
	public void ATapOnASelectedUiElementDoesNotStartEndlessPlay ()
	{
		Example.Start (0);
		EventSystem.current.currentSelectedGameObject = P.GameOver;
		Do ("down 540", "wait 1");
		// Still at the start height: the snake never began to climb.
		Assert.Equal (-3, Y);
		Assert.Null (P.Title.trigger);
	}

	[Fact]
	public void PassingAnObstacleOfItsColourScoresAndRemovesIt ()
	{
		Example.Start (0);
		Do ("down 540");
		var obstacle = Next (true);
		Aim (obstacle);
		Do ("wait 3");
		Assert.False (obstacle.gameObject.activeSelf || P.GameOver.activeSelf);
		Assert.Equal ("1", P.WhiteScore.text);
		Assert.NotNull (GameObject.Find ("Score1"));
		Assert.Equal (obstacle.color, GameObject.Find ("ObstacleSound").GetComponent<ParticleSystem> ().startColor);
	}

	[Fact]
	public void ACrashInEndlessShowsTheScoreAndPauses ()
	{
		Example.Start (0);
		Crash ();
		Assert.Contains ("game over \"Your Score : 0\"", Example.Status ());
		// With time stopped, the second's 60 frames add no game time, so the snake stays put.
		Assert.Equal (0, Time.timeScale);
		float y = Y;
		Do ("wait 1");
		Assert.Equal (y, Y);
	}

	[Theory]
	[InlineData (21, false, true)]
	[InlineData (20, false, false)]
	[InlineData (21, true, false)]
	public void StarReviveIsOfferedOnlyAboveTwentyStarsWithoutTheStarAnimation (int stars, bool starAnimShowing, bool offered)
	{
		// Only 21 stars with the star animation hidden offers the revive; 20 stars, or the
		// animation showing, leaves the button off, with label and icon at half alpha.
		PlayerPrefs.SetInt ("Star", stars);
		Example.Start (0);
		P.StarAnim.SetActive (starAnimShowing);
		Crash ();
		// Child 1 of the panel is the StarButton, whose children are the label at 0 and the icon
		// at 1.
		var button = P.GameOver.transform.GetChild (1);
		Assert.Equal (offered, button.GetComponent<Button> ().interactable);
		Assert.Equal (offered ? 1 : 0.5f, button.GetChild (1).GetComponent<Image> ().color.a);
		Assert.Equal (offered ? 1 : 0.5f, button.GetChild (0).GetComponent<Text> ().color.a);
	}

	[Fact]
	public void GivingUpEndsTheRunSavesTheHighScoreAndReloads ()
	{
		PlayerPrefs.SetInt ("HighScore", 0);
		PlayerPrefs.SetInt ("Star", 3);
		Example.Start (0);
		Do ("down 540");
		// Scores 3 on own-colour obstacles, then steers into other colours until the panel shows.
		Climb (true, () => P.WhiteScore.text == "3");
		Climb (false, () => P.GameOver.activeSelf);
		var dead = P;
		Do ("press giveup");
		Assert.Equal (1, Time.timeScale);
		Assert.False (dead.GameOver.activeSelf || dead.gameObject.activeSelf);
		Assert.All (UnityEngine.Object.FindObjectsOfType<TrailRenderer> (), t => Assert.False (t.enabled));
		Assert.Equal (Colour (dead), GameObject.Find ("Obstacles").GetComponent<ParticleSystem> ().startColor);
		Assert.Equal (3, PlayerPrefs.GetInt ("HighScore"));
		var pool = GameObject.Find ("Particle").transform;
		// Three frames after giving up, some sparks play but not all eight.
		Do ("wait 0.05");
		int played = Enumerable.Range (0, pool.childCount).Count (i => pool.GetChild (i).GetComponent<ParticleSystem> ().isPlaying);
		Assert.InRange (played, 1, pool.childCount - 1);
		Do ("wait 0.5");
		// Still the same snake 0.55 s after giving up; by 1.55 s the scene has reloaded.
		Assert.Same (dead, P);
		Assert.All (Enumerable.Range (0, pool.childCount), i => Assert.True (pool.GetChild (i).GetComponent<ParticleSystem> ().isPlaying));
		Assert.Contains ("Endless: snake", Do ("wait 1"));
		Assert.NotSame (dead, P);
		// Stars may be picked up on the way, so the expected count is read from PlayerPrefs; the
		// best score of 3 carries over.
		Assert.Equal (PlayerPrefs.GetInt ("Star") + " 3 0", P.StarText.text + " " + P.HighScore.text + " " + P.WhiteScore.text);
	}

	[Fact]
	public void AHighScoreThatIsNotBeatenIsKept ()
	{
		PlayerPrefs.SetInt ("HighScore", 50);
		Example.Start (0);
		Crash ();
		Do ("press giveup");
		Assert.Equal (50, PlayerPrefs.GetInt ("HighScore"));
	}

	[Fact]
	public void StarRevivePaysTwentyStarsAndCountsTheObstacleAsPassed ()
	{
		PlayerPrefs.SetInt ("Star", 25);
		Example.Start (0);
		// 25 stars pay the 20 of a star revive, leaving 5.
		var fatal = Crash ();
		var colour = Colour (P);
		var trail = Trail;
		Do ("press star");
		Assert.True (P.StarAnim.activeSelf);
		Assert.Equal ("5", P.StarText.text);
		Assert.Equal (5, PlayerPrefs.GetInt ("Star"));
		Assert.Equal ("1", P.WhiteScore.text);
		Assert.False (fatal.gameObject.activeSelf || P.GameOver.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0.5f, Colour (P).a);
		Assert.Equal (0.5f, trail.startColor.a);
		// By 2.1 s the half alpha has left the snake and the trail taken before the press.
		Do ("wait 2.1");
		Assert.Equal (colour, Colour (P));
		Assert.Equal (colour, trail.endColor);
	}

	[Fact]
	public void VideoReviveCostsNoStarsAndIgnoresObstaclesForTwoSeconds ()
	{
		PlayerPrefs.SetInt ("Star", 25);
		Example.Start (0);
		var fatal = Crash ();
		Do ("press video");
		Assert.Equal (25, PlayerPrefs.GetInt ("Star"));
		Assert.False (P.StarAnim.activeSelf || fatal.gameObject.activeSelf);
		Assert.Equal ("1", P.WhiteScore.text);
		Assert.Equal (0.5f, Colour (P).a);
		var neighbour = UnityEngine.Object.FindObjectsOfType<SpriteRenderer> ()
			.Where (s => s.tag == "Obstacle" && s.transform.position.y == fatal.transform.position.y)
			.OrderBy (s => Math.Abs (s.transform.position.x - fatal.transform.position.x)).First ();
		Aim (neighbour);
		Do ("wait 0.5");
		// Still there after half a second aimed at it, with no game over; the final Climb shows
		// that crashing ends the run again later.
		Assert.True (neighbour.gameObject.activeSelf);
		Assert.False (P.GameOver.activeSelf);
		Climb (false, () => P.GameOver.activeSelf);
	}

	[Fact]
	public void PickingUpAStarAddsOneAndHidesIt ()
	{
		PlayerPrefs.SetInt ("Star", 4);
		Example.Start (1);
		var star = GameObject.Find ("Star");
		// Level1's row at 3 is red at x -1.95, the level colour and so the snake's, so this path
		// meets only its own colour. 2.8 s at 3 units a second takes the snake from -3 to 5.4,
		// past the star at 5.
		Do ("down 540");
		Aim (star.transform);
		Do ("wait 2.8");
		Assert.Equal ("5", P.StarText.text);
		Assert.Equal (5, PlayerPrefs.GetInt ("Star"));
		Assert.True (star.GetComponent<AudioSource> ().isPlaying);
		Assert.True (star.transform.GetChild (0).GetComponent<ParticleSystem> ().isPlaying);
		Assert.False (star.GetComponent<SpriteRenderer> ().enabled);
	}

	[Fact]
	public void APowerUpSpeedsUpForFiveSecondsAndTurnsACrashIntoARevive ()
	{
		Example.Start (0);
		var powerUp = GameObject.Find ("PowerUp").transform;
		Do ("down 540");
		// Placed 0.3 above the snake, so it is taken within the first frames.
		powerUp.position = P.transform.position + new Vector3 (0, 0.3f, 0);
		var fatal = Next (false);
		Aim (fatal);
		Do ("wait 0.5");
		Assert.True (P.timer.gameObject.activeSelf);
		// The timer counts down from 5, so half a second in it reads between 4 and 5.
		Assert.InRange (float.Parse (P.timer.text), 4, 5);
		Assert.Same (P.transform, powerUp.parent);
		Assert.Same (powerUp, P.transform.GetChild (P.transform.childCount - 1));
		Assert.False (powerUp.GetComponent<Collider2D> ().enabled);
		ClimbsAt (5);
		Do ("wait 1");
		Assert.False (P.GameOver.activeSelf || fatal.gameObject.activeSelf);
		Assert.Equal ("1", P.WhiteScore.text);
		// These 3.5 s bring the total to about 6 s after the pickup, past the five seconds.
		Do ("wait 3.5");
		Assert.False (P.timer.gameObject.activeSelf);
		Assert.Equal (3, P.transform.childCount);
		ClimbsAt (3);
	}

	[Fact]
	public void ASecondPowerUpRestartsTheFiveSeconds ()
	{
		Example.Start (1);
		var first = GameObject.Find ("PowerUp").transform;
		// The clone joins the scene at (-1.95, 17), on the first power-up's column and 10.5 above
		// it.
		var second = UnityEngine.Object.Instantiate (first.gameObject, new Vector3 (-1.95f, 17, 0), Quaternion.identity).transform;
		Do ("down 540");
		Aim (first);
		// 3.2 s at 3 units a second reach y 6.6, just past the first power-up at 6.5.
		Do ("wait 3.2");
		Assert.Same (first, P.transform.GetChild (3));
		// From 6.6 at 5 units a second, y 17 comes after about 2.1 s, so 2.3 s takes the second
		// power-up too.
		Do ("wait 2.3");
		Assert.Same (second, P.transform.GetChild (3));
		Assert.Equal (4, P.transform.childCount);
		Do ("wait 3");
		// This measures about 3.2 to 4.2 s after the second pickup and 5.3 to 6.3 s after the
		// first, so speed 5 shows the five seconds restarted. The next 1.5 s bring it to 5.7 s
		// after the second, and the power-up has run out.
		ClimbsAt (5);
		Do ("wait 1.5");
		Assert.Equal (3, P.transform.childCount);
		ClimbsAt (3);
	}

	[Fact]
	public void ColourGatesInEndlessRecolourAndKeepAtMostFourSectionsOut ()
	{
		Example.Start (0);
		// The first section placed, and its gate, the section's last child.
		var first = P.LoadedObjects [0].transform;
		var gate = first.GetChild (first.childCount - 1);
		var oldTrail = P.transform.GetChild (2);
		Do ("down 540");
		Climb (true, () => P.WhiteScore.text == "3");
		var colour = Colour (gate);
		Assert.Equal (colour, Colour (P));
		Assert.Equal (gate.tag, P.tag);
		Assert.Null (oldTrail.parent);
		Assert.Equal (colour, Trail.startColor);
		Assert.Equal (colour, Trail.endColor);
		Assert.False (gate.GetComponent<SpriteRenderer> ().enabled || gate.GetChild (1).GetComponent<SpriteRenderer> ().enabled || gate.GetChild (2).GetComponent<SpriteRenderer> ().enabled);
		Assert.True (gate.GetChild (0).GetComponent<ParticleSystem> ().isPlaying && gate.GetComponent<AudioSource> ().isPlaying);
		Assert.NotNull (GameObject.Find ("Score2"));
		// The next section is placed 20 above the gate just passed.
		Assert.Equal (gate.position.y + 20, P.LoadedObjects [1].transform.position.y, 3);
		// By 12 points four sections are out, and the first is back in the store with every part
		// shown again.
		Climb (true, () => P.WhiteScore.text == "12");
		Assert.Equal (4, P.LoadedObjects.Count);
		Assert.DoesNotContain (first.gameObject, P.LoadedObjects);
		Assert.Same (GameObject.Find ("ObsStore").transform, first.parent);
		Assert.All (Enumerable.Range (0, first.childCount).Select (first.GetChild), t => Assert.True (t.gameObject.activeSelf && t.GetComponent<SpriteRenderer> ().enabled));
		Assert.True (gate.GetChild (1).GetComponent<SpriteRenderer> ().enabled);
	}

	[Fact]
	public void ReachingTheGateCompletesTheLevel ()
	{
		PlayerPrefs.SetInt ("2", 0);
		Example.Start (1);
		var gate = GameObject.Find ("Gate").transform;
		Do ("down 540");
		// Aiming at the star's column also runs through the power-up at 6.5, taken about 3.2 s in.
		// At 5 units a second the snake then reaches about 19.7 by 5.8 s, past the gate at 19.
		Aim (GameObject.Find ("Star").transform);
		Do ("wait 5.8");
		Assert.Equal (gate.tag, P.tag);
		Assert.Equal (Colour (gate), Colour (P));
		Assert.Equal (Colour (gate), Trail.startColor);
		Assert.NotNull (GameObject.Find ("LevComp"));
		Assert.Equal (1, PlayerPrefs.GetInt ("2"));
		Assert.False (Camera.main.GetComponent<Camera2DFollow> ().enabled);
		Assert.False (P.LevCompAnim.activeSelf);
		float cameraY = Camera.main.transform.position.y;
		Assert.EndsWith ("level complete", Do ("wait 1"));
		// The camera has stopped following: a second later its height is unchanged.
		Assert.Equal (cameraY, Camera.main.transform.position.y);
	}

	[Fact]
	public void ACrashInALevelEndsTheRunAtOnceUnlessPoweredUp ()
	{
		Example.Start (1);
		var dead = P;
		// 415 is 125 pixels left, about -0.65, where the row at 3 is Blue, not the red snake. The
		// run ends with no game-over panel, and 1.5 s later the scene reloads.
		Do ("down 540", "move 415", "wait 3");
		Assert.False (dead.gameObject.activeSelf || dead.GameOver.activeSelf);
		Do ("wait 1.5");
		Assert.NotSame (dead, P);
		Do ("down 540");
		Aim (GameObject.Find ("PowerUp").transform);
		// After the power-up at 6.5, the same move steers into the Blue block of the row at 11,
		// and that block is counted as passed instead.
		Do ("wait 3.2", "move 415", "wait 1");
		Assert.True (P.gameObject.activeSelf);
		Assert.Equal ("1", P.WhiteScore.text);
	}

	[Fact]
	public void EveryTenthOfASecondTheLastParticleGoesToTheSnakeInFront ()
	{
		Example.Start (0);
		var pool = GameObject.Find ("Particle").transform;
		var last = pool.GetChild (pool.childCount - 1);
		// The Start frame and 9 more make a sixth of a second: one tenth-second step and not two.
		Do ("wait 0.15");
		Assert.Same (last, pool.GetChild (0));
		Assert.True (last.gameObject.activeSelf);
		Assert.Equal (P.transform.position, last.position);
		Assert.Equal (Colour (P), last.GetComponent<ParticleSystem> ().startColor);
	}

	[Fact]
	public void TheCameraKeepsWithTheClimbingSnake ()
	{
		Example.Start (0);
		Do ("down 540", "wait 1");
		// The camera began 3 above the snake, and Camera2DFollow keeps that offset.
		Assert.Equal (Y + 3, Camera.main.transform.position.y, 3);
	}

	[Fact]
	public void StarsCircle ()
	{
		Example.Start (1);
		var star = GameObject.Find ("Star").transform;
		Do ("wait 0.5");
		// Read after the frames, as each formula uses the time since the scene loaded.
		float t = Time.timeSinceLevelLoad;
		// Circular bob about (-1.95, 5): sine across and cosine up, both at 3 radians a second and
		// 0.2 units.
		Assert.Equal (-1.95f + Mathf.Sin (t * 3) * 0.2f, star.localPosition.x, 4);
		Assert.Equal (5 + Mathf.Cos (t * 3) * 0.2f, star.localPosition.y, 4);
	}

	[Fact]
	public void GatesSwingUnlessAVectorIsZero ()
	{
		Example.Start (1);
		var gate = GameObject.Find ("Gate").transform;
		Do ("wait 0.5");
		Assert.Equal (Mathf.Sin (Time.timeSinceLevelLoad * 2) * 5, gate.localEulerAngles.z, 4);
		// A zero frequency freezes the angle where it is.
		gate.GetComponent<TrignometricRotation> ().RotationFrequency = Vector3.zero;
		var angles = gate.localEulerAngles;
		Do ("wait 0.5");
		Assert.Equal (angles, gate.localEulerAngles);
	}

	[Fact]
	public void PowerUpsPulse ()
	{
		Example.Start (1);
		var powerUp = GameObject.Find ("PowerUp").transform;
		Do ("wait 0.5");
		// Base scale 0.5, pulsing by 0.1 at 4 radians a second.
		Assert.Equal (0.5f + Mathf.Sin (Time.timeSinceLevelLoad * 4) * 0.1f, powerUp.localScale.x, 4);
	}

	[Fact]
	public void CometsSweepAlongATangent ()
	{
		Example.Start (1);
		var comet = GameObject.Find ("Comet").transform;
		Do ("wait 0.5");
		// Tangent of 0.5 t, times 0.5, about the comet's starting x of 0.
		Assert.Equal (Mathf.Tan (Time.timeSinceLevelLoad * 0.5f) * 0.5f, comet.localPosition.x, 4);
	}
}
