/*
 * Builds the loading and play scenes in code and plays the engine's part in them. Load makes one
 * level object per level number, each with a start point, checkpoints, a stop and a passenger. It
 * then makes the bus with GamePlay wired to those arrays, the UI panels, the player, the water,
 * the path and a traffic car. Drive, Enter and Hit hand trigger and collision messages to the
 * bus's behaviours as the physics would. Run advances frames through Engine.Step and turns a
 * passenger's arrival at the door into a trigger contact.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;

/// <summary>
/// The scenes as their files would hold them, built in code, and the contacts the engine's physics
/// would report, sent to the bus as the engine sends them.
/// </summary>
public class PlayScene {

	/// <summary>
	/// After Load these hold the objects of the highest level built, the one asked for, because
	/// each pass of the level loop overwrites P1, Points, Stop and Passenger.
	/// </summary>
	public GameObject Bus, Door, Player, Water, Path, TrafficCar, Stop, Passenger, P1;
	public GameObject[] Points;
	public GamePlay Play;
	public PauseGame Pause;

	/// <summary>
	/// Level kinds by number: 3 is a pick-up, 4 a drop-off and 5 a return trip, while 0 is none of
	/// them and gets the plain tags and start.
	/// </summary>
	public static bool PickUp (int level) { return level == 1 || level == 3 || level == 6 || level == 9 || level == 12; }

	public static bool DropOff (int level) { return level == 2 || level == 4 || level == 7 || level == 10 || level == 13; }

	public static bool ReturnTrip (int level) { return level == 5 || level == 8 || level == 11 || level == 14; }

	/// <summary>
	/// LoadScene runs first because it removes every existing object. The PlayScene returned has no
	/// fields set, and Run still works on it because a null Passenger converts to false.
	/// </summary>
	public static PlayScene Loading () {
		SceneManager.LoadScene ("loading");
		new GameObject ("Loading").AddComponent<Loading> ();
		return new PlayScene ();
	}

	/// <summary>Loads the "play" scene for the given level, with one level object for each level up to it.</summary>
	public static PlayScene Load (int level) {
		SceneManager.LoadScene ("play");
		PlayScene s = new PlayScene ();
		// Indexed by level number, so there are level + 1 entries: level 2 gives levels 0, 1 and
		// 2, and the tests set and check entry [2].
		Transform[] starts = new Transform[level + 1];
		GameObject[] levels = new GameObject[level + 1];
		int[] times = new int[level + 1];
		for (int l = 0; l <= level; l++) {
			levels [l] = Make ("Level " + l, null, new Vector3 (0, 0, 0));
			Transform lt = levels [l].transform;
			// Return-trip levels start at z 60, the Stop's place, so in the tests level 5 puts the
			// Player at (0, 0, 60).
			starts [l] = Make ("Start", lt, new Vector3 (0, 0, ReturnTrip (l) ? 60 : 0)).transform;
			times [l] = 120;
			s.P1 = Make ("P1", lt, new Vector3 (0, 0, 20));
			Transform cps = Make ("CheckPoints", lt, new Vector3 (0, 0, 0)).transform;
			s.Points = new GameObject[] {
				Make ("CheckPoint A", cps, new Vector3 (0, 0, 20), "CheckPoint1"),
				Make ("CheckPoint B", cps, new Vector3 (0, 0, 40), "CheckPoint1"),
				Make ("End", cps, new Vector3 (0, 0, 80), DropOff (l) ? "EndPoint2" : "EndPoint1")
			};
			// Only CheckPoint A is active at first; in the tests, reaching it activates B and
			// destroys A.
			s.Points [1].SetActive (false);
			s.Points [2].SetActive (false);
			s.Stop = Make ("Stop", lt, new Vector3 (0, 0, 60), "CheckPoint2");
			s.Passenger = Make ("Passenger", lt, new Vector3 (4, 0, 60), PickUp (l) ? "chr1" : "chr");
			s.Passenger.AddComponent<Animator> ();
			s.Passenger.AddComponent<MoveTowardsBus> ();
		}

		// GamePlay's Awake runs inside AddComponent, before the fields below are set. Its Start,
		// on the first Run frame, is the first call that can see them.
		s.Bus = Make ("Bus", null, new Vector3 (0, 0, 0));
		s.Bus.AddComponent<Rigidbody> ();
		s.Door = Make ("Door", s.Bus.transform, new Vector3 (2, 0, 0), "BusDoor");
		GamePlay g = s.Play = s.Bus.AddComponent<GamePlay> ();
		g.Level = levels;
		g.PlayerStartingPoint = starts;
		g.SetLevelTime = times;
		g.Passanger = Make ("Bus passenger", s.Bus.transform, new Vector3 (0, 0, 0), "Untagged", false);
		g.CarPassanger = Make ("Car passenger", null, new Vector3 (0, 0, 90), "Untagged", false);
		g.BusCamera = Make ("Bus camera", null, new Vector3 (0, 5, -10), "Untagged", false);
		g.Arrow = Make ("Arrow", s.Bus.transform, new Vector3 (0, 3, 0));

		Transform ui = Make ("Canvas", null, new Vector3 (0, 0, 0)).transform;
		g.PlayPanel = Make ("Play panel", ui, new Vector3 (0, 0, 0));
		g.TimerText = Label ("Timer", g.PlayPanel.transform);
		g.CheckText = Label ("Checkpoints", g.PlayPanel.transform);
		g.InstructionPanel = Make ("Instruction panel", ui, new Vector3 (0, 0, 0), "Untagged", false);
		g.InsText = Label ("Instructions", g.InstructionPanel.transform);
		g.LevelCompletePanel = Make ("Level complete panel", ui, new Vector3 (0, 0, 0), "Untagged", false);
		g.NextBtn = Make ("Next", g.LevelCompletePanel.transform, new Vector3 (0, 0, 0));
		g.GameOverPanel = Make ("Game over panel", ui, new Vector3 (0, 0, 0), "Untagged", false);
		g.Col = Make ("Warning", ui, new Vector3 (0, 0, 0), "Untagged", false);
		g.ster = Make ("Steer button", ui, new Vector3 (0, 0, 0));
		g.tillt = Make ("Tilt button", ui, new Vector3 (0, 0, 0), "Untagged", false);
		s.Pause = Make ("Pause", ui, new Vector3 (0, 0, 0)).AddComponent<PauseGame> ();
		s.Pause.Paused = Make ("Pause panel", ui, new Vector3 (0, 0, 0), "Untagged", false);
		s.Pause.P = Make ("Pause button", g.PlayPanel.transform, new Vector3 (0, 0, 0)).AddComponent<Button> ();

		s.Player = Make ("Player", null, new Vector3 (0, 0, 0));
		s.Player.AddComponent<AudioListener> ();
		s.Player.AddComponent<Player> ().PlayerStartingPoint = starts;

		s.Water = Make ("Water", null, new Vector3 (30, -1, 0), "Water");
		s.Water.AddComponent<Collider> ();
		Material m = new Material ();
		m.SetVector ("WaveSpeed", new Vector4 (20, 10, -16, -8));
		m.SetFloat ("_WaveScale", 0.1f);
		s.Water.AddComponent<Renderer> ().sharedMaterial = m;
		// WaterBasic is added last so the Renderer and its material already exist when its Awake
		// runs. The tests derive _WaveOffset from WaveSpeed, _WaveScale and Time.time.
		s.Water.AddComponent<WaterBasic> ();

		s.Path = Make ("Path", null, new Vector3 (0, 0, 0));
		// Three points at x 0, 10 and 20, z 5, kept as Path's children in that order, which
		// PathShow draws as two lines.
		for (int p = 0; p < 3; p++) {
			Make ("Path point " + p, s.Path.transform, new Vector3 (10 * p, 0, 5));
		}
		s.Path.AddComponent<PathShow> ();
		s.TrafficCar = Make ("Traffic car", null, new Vector3 (5, 0, 30), "TrafficCar");
		return s;
	}

	/// <summary>
	/// Every object gets a Collider, so Enter always has one to hand over. The parent setter keeps
	/// the world position, so the position given is a world position.
	/// </summary>
	static GameObject Make (string name, Transform parent, Vector3 position, string tag = "Untagged", bool active = true) {
		GameObject o = new GameObject (name);
		o.tag = tag;
		o.transform.position = position;
		o.transform.parent = parent;
		o.SetActive (active);
		o.AddComponent<Collider> ();
		return o;
	}

	static Text Label (string name, Transform parent) {
		return Make (name, parent, new Vector3 (0, 0, 0)).AddComponent<Text> ();
	}

	/// <summary>The bus drives to the object and meets its trigger.</summary>
	public void Drive (GameObject other) {
		// Moving the bus shifts its children by the same offset, Door and Arrow included.
		Bus.transform.position = other.transform.position;
		Enter (other);
	}

	public void Enter (GameObject other) {
		Bus.SendMessage ("OnTriggerEnter", other.GetComponent<Collider> ());
	}

	public void Hit (GameObject other) {
		Bus.SendMessage ("OnCollisionEnter", new Collision (other));
	}

	/// <summary>
	/// Runs frames of 1/32 s (exact in binary, so waits end on the frame they are due) for the given
	/// real seconds; a passenger reaching the door meets the bus's trigger.
	/// </summary>
	public void Run (float seconds) {
		// The frame count is rounded: 0.05 s gives 1.6, so 2 frames, and 1.1 s gives 35.2, so 35.
		// Engine.Step scales each 1/32 s by Time.timeScale.
		for (int n = (int)System.Math.Round (seconds * 32); n > 0; n--) {
			Engine.Step (1f / 32);
			// Being within 0.01 units counts as arrival, and while the passenger stays there and
			// active, the trigger is sent again on every frame.
			if (Passenger && Passenger.activeInHierarchy && Vector3.Distance (Passenger.transform.position, Door.transform.position) < 0.01f) {
				Enter (Passenger);
			}
		}
	}
}
