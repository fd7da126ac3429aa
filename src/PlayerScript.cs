/*
 * Drives a player object that climbs the screen at a fixed speed while its x follows a pointer
 * drag, and resolves what it touches. Touching an obstacle of its own colour passes through it;
 * any other colour ends the run unless a power-up or a revive is active. Stars are a currency
 * saved in PlayerPrefs, power-ups give a 5 s boost, and Red/Blue/Green/Yellow pickups recolour the
 * player and its trail. The "Endless" scene keeps a score, recycles obstacle groups through an
 * "ObsStore" parent and pauses on a game-over panel. Other scenes unlock the next level on a
 * pickup. Child index 2 is always the trail and the last child is the attached power-up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PlayerScript : MonoBehaviour
{
	public float SnakeMoveSensitivity = 1f;
	/// <summary>
	/// Upward speed in units per second: 3 normally, 5 while a power-up is active (set on pickup,
	/// reset in PowerUpOff).
	/// </summary>
	float SnakeSpeed = 3f;
	public GameObject Tral, ObstacleSound, Obstacles, Score1, Score2, StarAnim, GameOver, LevComp, LevCompAnim;
	public SpriteRenderer LevCol;
	public Text timer;
	/// <summary>
	/// Seconds left on the power-up countdown shown in timer; set to 5 on pickup and only counted
	/// down in the Endless scene.
	/// </summary>
	float timeLeft;
	public Text HighScore, YourScore, WhiteScore;
	public Color[] RanCol;
	public Text StarText;
	public Animator Title;

	/// <summary>
	/// Endless score: +1 per matching obstacle or revive, +2 per colour pickup; saved as HighScore
	/// on death if higher.
	/// </summary>
	int score;
	/// <summary>
	/// Position from the previous moving frame, used to point transform.up along the direction of
	/// travel.
	/// </summary>
	Vector3 lastpoint;
	Vector3 mousePos, currentMosPos, startMosPos, lastMosPos;
	/// <summary>
	/// Gap between the player's x and the pointer's x at the moment of a press, so dragging moves
	/// the player relative to where it was instead of snapping under the finger. Example: player at
	/// 1, press at -0.5 gives 1.5, and the pointer later at 0 targets x = 1.5.
	/// </summary>
	float offset;
	public GameObject[] Obstacle;
	/// <summary>
	/// ObsStore parents the obstacle groups not in play; Particles parents the pooled particle
	/// systems cycled by ParticlesSnap.
	/// </summary>
	Transform ObsStore, Particles;
	/// <summary>
	/// partcont is the index of the next pooled particle SnakeDestParticleLoop will play.
	/// </summary>
	int partcont, con;
	/// <summary>
	/// Set on death so ParticlesSnap stops placing particles.
	/// </summary>
	bool dead;
	public Vector3[] contd;
	/// <summary>
	/// False until the first accepted press; all movement in Update waits on it.
	/// </summary>
	bool Playable;
	/// <summary>
	/// Obstacle groups taken out of ObsStore, oldest first; trimmed to 4 after each Endless colour
	/// pickup.
	/// </summary>
	public List<GameObject> LoadedObjects;
	/// <summary>
	/// While true, a wrong-colour obstacle is cleared through Revive instead of ending the run.
	/// </summary>
	bool powerup;
	/// <summary>
	/// Last wrong-colour obstacle hit; Revive hides it, so it must be set before any revive path
	/// runs.
	/// </summary>
	GameObject Collisn;
	/// <summary>
	/// True during the 2 s grace after a star or video revive; every obstacle contact is ignored
	/// until ColOn clears it.
	/// </summary>
	bool spawned;

	void Start ()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run shows 0 stars.
		StarText.text = PlayerPrefs.GetInt ("Star").ToString ();
		if (SceneManager.GetActiveScene ().name == "Endless") {
			// One random entry of RanCol colours the body, trail (child 2) and child 3 alike, so
			// only obstacles of that exact colour can be passed.
			int ran = Random.Range (0, RanCol.Length);
			GetComponent<SpriteRenderer> ().color = RanCol [ran];
			transform.GetChild (2).GetComponent<TrailRenderer> ().startColor = RanCol [ran];
			transform.GetChild (2).GetComponent<TrailRenderer> ().endColor = RanCol [ran];
			transform.GetChild (3).GetComponent<SpriteRenderer> ().color = RanCol [ran];
			WhiteScore.text = score.ToString ();
			HighScore.text = PlayerPrefs.GetInt ("HighScore").ToString ();
			ObsStore = GameObject.Find ("ObsStore").transform;
			// The chosen group is moved to y = 5.5 and listed before being unparented, because
			// after unparenting index r refers to a different child.
			int r = Random.Range (0, ObsStore.childCount);
			ObsStore.GetChild (r).position = new Vector3 (0, 5.5f, 0);
			LoadedObjects.Add (ObsStore.GetChild (r).gameObject);
			ObsStore.GetChild (r).parent = null;
		} else {
			GetComponent<SpriteRenderer> ().color = LevCol.color;
			transform.GetChild (2).GetComponent<TrailRenderer> ().startColor = LevCol.color;
			transform.GetChild (2).GetComponent<TrailRenderer> ().endColor = LevCol.color;
			transform.GetChild (3).GetComponent<SpriteRenderer> ().color = LevCol.color;
		}
		// Detaching child 3 leaves it where it is in the world instead of following the player;
		// the children after it shift down by one.
		transform.GetChild (3).parent = null;
		Particles = GameObject.Find ("Particle").transform;
		// Drops a pooled particle at the player every 0.1 s, leaving a trail of bursts.
		InvokeRepeating ("ParticlesSnap", 0.1f, 0.1f);
	}

	/// <summary>
	/// Uses Particles as a ring: the last child is activated, moved to the player, tinted, then
	/// moved to first place, so the next call takes the one before it. With A,B,C: first call uses
	/// C (order C,A,B), the next uses B.
	/// </summary>
	void ParticlesSnap ()
	{
		if (!dead) {
			Particles.GetChild (Particles.childCount - 1).gameObject.SetActive (true);
			Particles.GetChild (Particles.childCount - 1).position = transform.position;
			Particles.GetChild (Particles.childCount - 1).GetComponent<ParticleSystem> ().startColor = GetComponent<SpriteRenderer> ().color;
			Particles.GetChild (Particles.childCount - 1).SetAsFirstSibling ();
		}
	}

	void Update ()
	{
		if (SceneManager.GetActiveScene ().name == "Endless") {
			if (timeLeft > 0) {
				timer.gameObject.SetActive (true);
				// smoothDeltaTime counts the 5 s down, and "F2" shows it as e.g. "3.47".
				timeLeft -= Time.smoothDeltaTime;
				timer.text = timeLeft.ToString ("F2");
			} else if (timeLeft <= 0) {
				timer.gameObject.SetActive (false);
			}
		}

		if (Input.GetMouseButtonDown (0)) {
			startMosPos = Camera.main.ScreenToWorldPoint (Input.mousePosition) * SnakeMoveSensitivity;
			print (startMosPos);
			if (SceneManager.GetActiveScene ().name == "Endless") {
				// In Endless a press starts play only when no UI object is selected, so pressing a
				// menu button does not launch the run. Each accepted press also recomputes offset,
				// so resuming a drag never makes the player jump.
				GameObject ReadyBtn = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
				if (ReadyBtn == null) {
					Playable = true;
					GameObject.Find ("LevelSwipeUp").GetComponent<Animator> ().SetTrigger ("LevPlay");
					Title.SetTrigger ("Exit");
					offset = transform.position.x - startMosPos.x;
				}
			} else {
				Playable = true;
				Title.SetTrigger ("Exit");
				offset = transform.position.x - startMosPos.x;
			}
		}

		if (Playable) {
			if (Input.GetMouseButton (0)) {
				currentMosPos = Camera.main.ScreenToWorldPoint (Input.mousePosition) * SnakeMoveSensitivity;
				// Moves a tenth of the remaining gap per deltaTime unit (about 17% per frame at 60
				// fps), and only while the pointer's world position differs from last frame's.
				if (lastMosPos != currentMosPos) {
					transform.position = Vector3.Lerp (transform.position, new Vector3 (currentMosPos.x + offset, transform.position.y, transform.position.z), Time.deltaTime * 10);
				}
			}
			// Keeps x within ±2.65, then climbs; at speed 3 and 60 fps that is about 0.05 units
			// per frame.
			transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -2.65f, 2.65f), transform.position.y, transform.position.z);
			transform.position = new Vector3 (transform.position.x, transform.position.y + Time.smoothDeltaTime * SnakeSpeed, transform.position.z);
			// Faces the player from its previous position toward its current one, i.e. along its
			// path.
			transform.up = -(lastpoint - transform.position).normalized;
			lastpoint = transform.position;
			// Stored without the sensitivity factor, unlike currentMosPos.
			lastMosPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.tag == "Obstacle") {
			// During the revive grace obstacles are skipped entirely, neither cleared nor fatal.
			if (!spawned) {
				// Unity Color equality compares r, g, b and alpha, so the player must be at full
				// alpha (see ColOn) to match.
				if (col.gameObject.GetComponent<SpriteRenderer> ().color == GetComponent<SpriteRenderer> ().color) {
					if (SceneManager.GetActiveScene ().name == "Endless") {
						score += 1;
						WhiteScore.text = score.ToString ();
						GameObject scorePart = Instantiate (Score1, transform.position, Quaternion.identity);
						Destroy (scorePart, 3);
					}
					col.gameObject.SetActive (false);
					GameObject obr = Instantiate (ObstacleSound, col.transform.position, Quaternion.identity);
					obr.transform.GetComponent<ParticleSystem> ().startColor = col.gameObject.GetComponent<SpriteRenderer> ().color;
					Destroy (obr, 2);
				} else {
					// Wrong colour in Endless: without a power-up the run stops on the game-over
					// panel with time frozen; with one the obstacle is simply cleared.
					if (SceneManager.GetActiveScene ().name == "Endless") {
						Collisn = col.gameObject;
						if (!powerup) {
							GameOver.SetActive (true);
							YourScore.text = "Your Score : " + score.ToString ();
							// The star-revive button (panel child 1) is enabled only with more
							// than 20 stars, so exactly 20 is not enough. It also stays off while
							// StarAnim is active, which StarRevive turns on; otherwise its image
							// and text drop to half alpha.
							if (PlayerPrefs.GetInt ("Star") > 20 && !StarAnim.activeSelf) {
								GameOver.transform.GetChild (1).GetComponent <Button> ().interactable = true;
							} else {
								GameOver.transform.GetChild (1).GetComponent <Button> ().interactable = false;
								GameOver.transform.GetChild (1).GetChild (1).GetComponent <Image> ().color = new Color (GameOver.transform.GetChild (1).GetChild (1).GetComponent <Image> ().color.r, GameOver.transform.GetChild (1).GetChild (1).GetComponent <Image> ().color.g, GameOver.transform.GetChild (1).GetChild (1).GetComponent <Image> ().color.b, 0.5f);
								GameOver.transform.GetChild (1).GetChild (0).GetComponent <Text> ().color = new Color (GameOver.transform.GetChild (1).GetChild (0).GetComponent <Text> ().color.r, GameOver.transform.GetChild (1).GetChild (0).GetComponent <Text> ().color.g, GameOver.transform.GetChild (1).GetChild (0).GetComponent <Text> ().color.b, 0.5f);

							}
							Time.timeScale = 0;
						} else {
							Revive ();
						}
					} else {
						// Outside Endless there is no panel: the run ends at once unless a
						// power-up is active.
						Collisn = col.gameObject;
						if (!powerup) {
							GettingDead ();
						} else {
							Revive ();
						}	
					}
				}
			}
		}
		if (col.tag == "Star") {
			PlayerPrefs.SetInt ("Star", PlayerPrefs.GetInt ("Star") + 1);
			StarText.text = PlayerPrefs.GetInt ("Star").ToString ();
			col.gameObject.GetComponent<AudioSource> ().Play ();
			col.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
			col.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
		}
		// A second power-up replaces the first: the attached one (last child) is destroyed and its
		// pending PowerUpOff cancelled, so the new 5 s starts fresh.
		if (col.tag == "PowerUp") {
			if (powerup) {
				Destroy (transform.GetChild (transform.childCount - 1).gameObject);
				CancelInvoke ("PowerUpOff");
			}
			powerup = true;
			timeLeft = 5;
			SnakeSpeed = 5;
			col.transform.parent = null;
			// Parenting appends the power-up as the player's last child, which is the child
			// PowerUpOff and the branch above destroy.
			col.transform.parent = transform;
			col.transform.localPosition = Vector3.zero;
			col.transform.localEulerAngles = new Vector3 (90, 0, 0);
			// Its collider is switched off so the attached power-up cannot trigger this handler
			// again.
			col.GetComponent<Collider2D> ().enabled = false;
			Invoke ("PowerUpOff", 5);
		}
		if (col.tag == "Red" || col.tag == "Blue" || col.tag == "Green" || col.tag == "Yellow") {
			if (SceneManager.GetActiveScene ().name == "Endless") {
				score += 2; 
				WhiteScore.text = score.ToString ();
				GameObject scorePart = Instantiate (Score2, transform.position, Quaternion.identity);
				Destroy (scorePart, 3);
				col.gameObject.GetComponent<AudioSource> ().Play ();
				// The player takes the pickup's tag, and its colour with alpha forced to 1.
				gameObject.tag = col.tag;
				col.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
				col.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
				col.transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
				col.transform.GetChild (2).GetComponent<SpriteRenderer> ().enabled = false;
				Color TemCol = col.gameObject.GetComponent<SpriteRenderer> ().color;
				transform.GetComponent<SpriteRenderer> ().color = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
				// The current trail is detached so its streak stays in the old colour, and a new
				// Tral instance is put at sibling index 2, where all later GetChild(2) trail
				// lookups expect it.
				Transform Trai = transform.GetChild (2);
				transform.GetChild (2).parent = null;
				GameObject Tra = Instantiate (Tral, Trai.position, Quaternion.identity);
				Tra.transform.parent = transform;
				Tra.transform.SetSiblingIndex (2);
				transform.GetChild (2).GetComponent<TrailRenderer> ().startColor = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
				transform.GetChild (2).GetComponent<TrailRenderer> ().endColor = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
				// The next group is placed 20 units above the pickup. Once more than 4 are out,
				// the oldest goes back: the start group plus 4 pickups makes 5, and one is
				// returned, leaving 4.
				int r = Random.Range (0, ObsStore.childCount);
				ObsStore.GetChild (r).position = new Vector3 (0, col.transform.position.y + 20, 0);
				LoadedObjects.Add (ObsStore.GetChild (r).gameObject);
				ObsStore.GetChild (r).parent = null;
				if (LoadedObjects.Count > 4) {
					ReturnToObsStore ();
				}
			} else {
				GameObject LevC = Instantiate (LevComp, col.transform.position, Quaternion.identity);
				Destroy (LevC, 3);
				col.gameObject.GetComponent<AudioSource> ().Play ();
				gameObject.tag = col.tag;
				Color TemCol = col.gameObject.GetComponent<SpriteRenderer> ().color;
				transform.GetComponent<SpriteRenderer> ().color = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
				Transform Trai = transform.GetChild (2);
				transform.GetChild (2).parent = null;
				GameObject Tra = Instantiate (Tral, Trai.position, Quaternion.identity);
				Tra.transform.parent = transform;
				Tra.transform.SetSiblingIndex (2);
				transform.GetChild (2).GetComponent<TrailRenderer> ().startColor = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
				transform.GetChild (2).GetComponent<TrailRenderer> ().endColor = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
				col.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
				col.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
				col.transform.GetChild (1).GetComponent<SpriteRenderer> ().enabled = false;
				col.transform.GetChild (2).GetComponent<SpriteRenderer> ().enabled = false;
				// Unlocks the next level under a key equal to the next build index, e.g. build
				// index 3 sets "4" to 1.
				PlayerPrefs.SetInt ((SceneManager.GetActiveScene ().buildIndex + 1).ToString (), 1);
				// The camera stops following, and the completion animation appears 1 s later
				// through LevelComp.
				Camera.main.GetComponent<Camera2DFollow> ().enabled = false;
				Invoke ("LevelComp", 1);
			}
		}
	}

	public void LevelComp ()
	{
		LevCompAnim.SetActive (true);
	}

	/// <summary>
	/// Ends the run: restores normal time (the panel may have frozen it), hides the panel and the
	/// player, bursts in the player's colour, turns off every trail in the scene, and saves a new
	/// high score. Pooled particles are then played one by one every 0.015 s, and the scene reloads
	/// after 1 s.
	/// </summary>
	public void GettingDead ()
	{
		Time.timeScale = 1;
		GameOver.SetActive (false);
		gameObject.SetActive (false);
		GameObject obs = Instantiate (Obstacles, transform.position, Quaternion.identity);
		obs.transform.GetComponent<ParticleSystem> ().startColor = GetComponent<SpriteRenderer> ().color;
		TrailRenderer[] tra = FindObjectsOfType<TrailRenderer> ();
		for (int i = 0; i < tra.Length; i++) {
			tra [i].enabled = false;
		}
		dead = true;
		if (score > PlayerPrefs.GetInt ("HighScore")) {
			PlayerPrefs.SetInt ("HighScore", score);
		}
		InvokeRepeating ("SnakeDestParticleLoop", 0.015f, 0.015f);
		Invoke ("RelScene", 1);
	}

	/// <summary>
	/// Spends 20 stars and shows StarAnim, which keeps the star button disabled on later
	/// game-overs. Then gives a 2 s grace at half alpha before reviving.
	/// </summary>
	public void StarRevive ()
	{
		StarAnim.SetActive (true);
		spawned = true;
		PlayerPrefs.SetInt ("Star", PlayerPrefs.GetInt ("Star") - 20);
		StarText.text = PlayerPrefs.GetInt ("Star").ToString ();
		Color TemCol = GetComponent<SpriteRenderer> ().color;
		GetComponent<SpriteRenderer> ().color = new Color (TemCol.r, TemCol.g, TemCol.b, 0.5f);
		transform.GetChild (2).GetComponent<TrailRenderer> ().startColor = new Color (TemCol.r, TemCol.g, TemCol.b, 0.5f);
		transform.GetChild (2).GetComponent<TrailRenderer> ().endColor = new Color (TemCol.r, TemCol.g, TemCol.b, 0.5f);
		Invoke ("ColOn", 2);
		Revive ();
	}

	/// <summary>
	/// Same grace and revive as StarRevive, without spending stars or showing StarAnim.
	/// </summary>
	public void WatchVideoRevive ()
	{
		spawned = true;
		Color TemCol = GetComponent<SpriteRenderer> ().color;
		GetComponent<SpriteRenderer> ().color = new Color (TemCol.r, TemCol.g, TemCol.b, 0.5f);
		transform.GetChild (2).GetComponent<TrailRenderer> ().startColor = new Color (TemCol.r, TemCol.g, TemCol.b, 0.5f);
		transform.GetChild (2).GetComponent<TrailRenderer> ().endColor = new Color (TemCol.r, TemCol.g, TemCol.b, 0.5f);
		Invoke ("ColOn", 2);
		Revive ();
	}

	/// <summary>
	/// Ends the grace: obstacles count again, and full alpha is restored to body and trail so
	/// colour matches work again.
	/// </summary>
	public void ColOn ()
	{
		spawned = false;
		Color TemCol = GetComponent<SpriteRenderer> ().color;
		GetComponent<SpriteRenderer> ().color = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
		transform.GetChild (2).GetComponent<TrailRenderer> ().startColor = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
		transform.GetChild (2).GetComponent<TrailRenderer> ().endColor = new Color (TemCol.r, TemCol.g, TemCol.b, 1f);
	}

	/// <summary>
	/// Resumes time, hides the panel and clears Collisn with a burst as if it had been passed,
	/// adding 1 to the score.
	/// </summary>
	public void Revive ()
	{
		Time.timeScale = 1;
		GameOver.SetActive (false);
		score += 1;
		WhiteScore.text = score.ToString ();
		GameObject scorePart = Instantiate (Score1, transform.position, Quaternion.identity);
		Destroy (scorePart, 3);
		Collisn.SetActive (false);
		GameObject obr = Instantiate (ObstacleSound, Collisn.transform.position, Quaternion.identity);
		obr.transform.GetComponent<ParticleSystem> ().startColor = Collisn.GetComponent<SpriteRenderer> ().color;
		Destroy (obr, 2);
	}

	/// <summary>
	/// Reverts the power-up and destroys the player's last child, the power-up attached on pickup.
	/// </summary>
	void PowerUpOff ()
	{
		SnakeSpeed = 3;
		powerup = false;
		Destroy (transform.GetChild (transform.childCount - 1).gameObject);
	}

	/// <summary>
	/// Reloads the current scene by build index, which also resets all fields here.
	/// </summary>
	void RelScene ()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	/// <summary>
	/// Plays the pooled particles in child order, one per call, and stops once each has been
	/// played.
	/// </summary>
	void SnakeDestParticleLoop ()
	{
		if (Particles.childCount > partcont) {
			Particles.GetChild (partcont).GetComponent<ParticleSystem> ().Play ();
			partcont++;
		}
	}

	/// <summary>
	/// Restores the oldest group for reuse: descendants up to four levels below it are reactivated
	/// and their sprite renderers re-enabled, undoing what passing and pickups hid. The group's own
	/// root is left as is.
	/// </summary>
	void ReturnToObsStore ()
	{
		for (int j = 0; j < LoadedObjects [0].transform.childCount; j++) {
			LoadedObjects [0].transform.GetChild (j).gameObject.SetActive (true);
			if (LoadedObjects [0].transform.GetChild (j).gameObject.GetComponent<SpriteRenderer> ()) {
				LoadedObjects [0].transform.GetChild (j).gameObject.GetComponent<SpriteRenderer> ().enabled = true;
			}
			for (int i = 0; i < LoadedObjects [0].transform.GetChild (j).childCount; i++) {
				LoadedObjects [0].transform.GetChild (j).GetChild (i).gameObject.SetActive (true);
				if (LoadedObjects [0].transform.GetChild (j).GetChild (i).gameObject.GetComponent<SpriteRenderer> ()) {
					LoadedObjects [0].transform.GetChild (j).GetChild (i).gameObject.GetComponent<SpriteRenderer> ().enabled = true;
				}
				for (int k = 0; k < LoadedObjects [0].transform.GetChild (j).GetChild (i).childCount; k++) {
					LoadedObjects [0].transform.GetChild (j).GetChild (i).GetChild (k).gameObject.SetActive (true);
					if (LoadedObjects [0].transform.GetChild (j).GetChild (i).GetChild (k).gameObject.GetComponent<SpriteRenderer> ()) {
						LoadedObjects [0].transform.GetChild (j).GetChild (i).GetChild (k).gameObject.GetComponent<SpriteRenderer> ().enabled = true;
					}
					for (int l = 0; l < LoadedObjects [0].transform.GetChild (j).GetChild (i).GetChild (k).childCount; l++) {
						LoadedObjects [0].transform.GetChild (j).GetChild (i).GetChild (k).GetChild (l).gameObject.SetActive (true);
						if (LoadedObjects [0].transform.GetChild (j).GetChild (i).GetChild (k).GetChild (l).gameObject.GetComponent<SpriteRenderer> ()) {
							LoadedObjects [0].transform.GetChild (j).GetChild (i).GetChild (k).GetChild (l).gameObject.GetComponent<SpriteRenderer> ().enabled = true;
						}
					}
				}
			}
		}
		// Removed from the list, then parented back under ObsStore, so Random.Range over
		// ObsStore's children can pick it again.
		var ta = LoadedObjects [0];
		LoadedObjects.RemoveAt (0);
		ta.transform.parent = ObsStore;
	}
}
