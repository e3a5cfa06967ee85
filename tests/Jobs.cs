/*
 * Tests the scripts through PlayScene, each test starting from the state Fresh resets. Each test
 * builds a level and sets prefs or the time scale. It then delivers contacts with Drive, Enter and
 * Hit, advances with Run, and checks panels, texts, prefs, the bus's Rigidbody and logged output.
 * Run rounds to whole 1/32 s frames scaled by Time.timeScale, so the waits are chosen to land just
 * before and just after each deadline.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One short test a job of ../shared/JOBS.md, through the scripts as the example's scene joins them.</summary>
public class Jobs : Fresh {

	[Fact]
	public void LoadingOpensTheMenuAfterTwoSeconds () {
		// At half speed, 1.9 s is 61 frames, adding 61/64 ≈ 0.953 to Time.time. The next 0.2 s
		// adds 6 frames, 67/64 ≈ 1.047 in all.
		Time.timeScale = 0.5f;
		PlayScene s = PlayScene.Loading ();
		s.Run (1.9f);
		Assert.Equal ("loading", SceneManager.GetActiveScene ().name);
		s.Run (0.2f);
		Assert.Equal ("menu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void LevelStartShowsTheLevelAndPlacesTheBus () {
		PlayerPrefs.SetInt ("Level", 2);
		PlayScene s = PlayScene.Load (2);
		// Changed after Load but before the first frame, and the bus is expected to end at exactly
		// these values.
		s.Play.PlayerStartingPoint [2].position = new Vector3 (1, 0, 2);
		s.Play.PlayerStartingPoint [2].rotation = new Quaternion (0, 1, 0, 0);
		s.Run (0.05f);
		Assert.Equal (new[] { false, false, true }, Array.ConvertAll (s.Play.Level, l => l.activeSelf));
		Assert.Equal (new Vector3 (1, 0, 2), s.Bus.transform.position);
		Assert.Equal (new Quaternion (0, 1, 0, 0), s.Bus.transform.rotation);
		Assert.True (s.Play.InstructionPanel.activeSelf);
		Assert.Equal ("DROP PASSENGER\nTO HOME\nDRIVE CAREFULLY", s.Play.InsText.text);
		Assert.Equal (s.Points, s.Play.CheckPoint);
		Assert.Equal (Facing (s.Play.Arrow, s.P1), s.Play.Arrow.transform.rotation);
		Assert.Equal (0, PlayerPrefs.GetInt ("MissionCheck"));
	}

	[Theory]
	[InlineData (1, false, true)]
	[InlineData (2, true, false)]
	[InlineData (0, false, false)]
	public void PlayerSetsTheSoundAndStartsAtTheLevelsPoint (int sound, bool before, bool after) {
		// Level 5 is a return trip, so the Player starts at z 60. By the rows, SoundCheck 1 turns
		// the listener on and unpauses, 2 turns it off and pauses, and 0 leaves both as they were.
		PlayerPrefs.SetInt ("Level", 5);
		PlayerPrefs.SetInt ("SoundCheck", sound);
		PlayScene s = PlayScene.Load (5);
		s.Player.GetComponent<AudioListener> ().enabled = before;
		AudioListener.pause = !before;
		s.Run (0.05f);
		Assert.Equal (after, s.Player.GetComponent<AudioListener> ().enabled);
		Assert.Equal (!after, AudioListener.pause);
		Assert.Equal (new Vector3 (0, 0, 60), s.Player.transform.position);
	}

	[Theory]
	[InlineData (1, "chr1", false, "120")]
	[InlineData (2, "chr", true, "120")]
	[InlineData (5, "chr", false, null)]
	public void InstExitStartsPlayForEachKindOfLevel (int level, string waitFor, bool busPassenger, string timer) {
		PlayScene s = Load (level);
		// Zeroed first so the check below shows that InstExit sets the scale back to 1.
		Time.timeScale = 0f;
		s.Play.InstExit ();
		Assert.False (s.Play.InstructionPanel.activeSelf);
		Assert.Same (s.Passenger, s.Play.FinalPassanger2);
		Assert.Equal (waitFor, s.Passenger.tag);
		Assert.Equal (busPassenger, s.Play.Passanger.activeSelf);
		Assert.Equal ("0 / 3", s.Play.CheckText.text);
		Assert.Equal (1f, Time.timeScale);
		// 1.05 s is 34 frames, 1.0625 s; the return-trip row expects no timer text at all.
		s.Run (1.05f);
		Assert.Equal (timer, s.Play.TimerText.text);
	}

	[Fact]
	public void TimerShowsEachSecondAndFailsAtZero () {
		PlayerPrefs.SetInt ("Level", 0);
		PlayScene s = PlayScene.Load (0);
		// With 3 s on the clock, the runs after InstExit are 34, 32, 27 and 5 frames. That makes
		// 1.0625, 2.0625, 2.906 and 3.0625 s, so game over falls between the last two.
		s.Play.SetLevelTime [0] = 3;
		s.Run (0.05f);
		s.Play.InstExit ();
		s.Run (1.05f);
		Assert.Equal ("3", s.Play.TimerText.text);
		s.Run (1f);
		Assert.Equal ("2", s.Play.TimerText.text);
		s.Run (0.85f);
		Assert.False (s.Play.GameOverPanel.activeSelf);
		s.Run (0.15f);
		Assert.Equal ("1", s.Play.TimerText.text);
		Assert.True (s.Play.GameOverPanel.activeSelf);
	}

	[Fact]
	public void CheckpointsCountAndTurnTheArrowToTheNext () {
		PlayScene s = Playing (0);
		s.Drive (s.Points [0]);
		s.Run (0.05f);
		Assert.Equal ("1 / 3", s.Play.CheckText.text);
		// The implicit bool is false because the checkpoint was destroyed.
		Assert.False (s.Points [0]);
		Assert.True (s.Points [1].activeSelf);
		Assert.Equal (Facing (s.Play.Arrow, s.Points [1]), s.Play.Arrow.transform.rotation);
	}

	[Fact]
	public void EndPointCompletesTheLevel () {
		PlayScene s = Playing (0);
		// For level 0, closing the instructions already stored MissionCheck 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("MissionCheck"));
		string log = Logged (() => {
			s.Drive (s.Points [2]);
			s.Run (1f);
		});
		Assert.Equal ("1 / 3", s.Play.CheckText.text);
		Assert.Equal (2, PlayerPrefs.GetInt ("MissionCheck"));
		Assert.True (s.Bus.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (RigidbodyConstraints.FreezeAll, s.Bus.GetComponent<Rigidbody> ().constraints);
		Assert.False (s.Play.PlayPanel.activeSelf);
		Assert.True (s.Play.LevelCompletePanel.activeSelf);
		Assert.True (s.Play.NextBtn.activeSelf);
		Assert.Contains ("Ads: show level complete or pause ad", log);
		Assert.Equal (0.0001f, Time.timeScale);
	}

	[Fact]
	public void DropOffEndPointCompletesSevenSecondsLater () {
		PlayScene s = Playing (2);
		s.Drive (s.Points [2]);
		s.Run (1.05f);
		Assert.True (s.Play.BusCamera.activeSelf);
		Assert.False (s.Play.Passanger.activeSelf);
		Assert.True (s.Play.CarPassanger.activeSelf);
		// 34 + 200 frames after the drive is 7.3125 s with no panel yet; 6 more frames, 7.5 s,
		// show it.
		s.Run (6.25f);
		Assert.False (s.Play.LevelCompletePanel.activeSelf);
		s.Run (0.2f);
		Assert.True (s.Play.LevelCompletePanel.activeSelf);
	}

	[Fact]
	public void PassengerWalksToTheBusAndBoards () {
		PlayScene s = Playing (0);
		s.Enter (s.Passenger);
		s.Run (1.1f);
		Assert.False (s.Play.Passanger.activeSelf);
		s.Drive (s.Stop);
		Assert.True (s.Bus.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (s.Play.BusCamera.activeSelf);
		// The passenger starts walking between 62 frames (1.9375 s) and 65 frames (2.03 s) after
		// the bus reaches the stop.
		s.Run (1.95f);
		Assert.False (s.Passenger.GetComponent<MoveTowardsBus> ().MoveBusIsAtStop);
		s.Run (0.1f);
		Assert.True (s.Passenger.GetComponent<Animator> ().GetBool ("IsWalk"));
		// 83 frames, 2.594 s, cover the two units from (4, 0, 60) to the door at (2, 0, 60).
		s.Run (2.6f);
		Assert.False (s.Passenger.activeSelf);
		Assert.True (s.Play.Passanger.activeSelf);
		Assert.False (s.Play.BusCamera.activeSelf);
		Assert.False (s.Bus.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (~RigidbodyConstraints.FreezeAll, s.Bus.GetComponent<Rigidbody> ().constraints);
		Assert.False (s.Play.LevelCompletePanel.activeSelf);
	}

	[Fact]
	public void CharacterWalksAtOneAndAHalfUnitsASecond () {
		PlayScene s = Load (0);
		MoveTowardsBus m = s.Passenger.GetComponent<MoveTowardsBus> ();
		s.Bus.transform.position = s.Stop.transform.position;
		s.Run (1f);
		Assert.Equal (new Vector3 (4, 0, 60), s.Passenger.transform.position);
		m.PassengersWalk ();
		// Half speed turns 1 real second into 0.5 game seconds: 0.75 units at 1.5 a second, from x
		// 4 to 3.25.
		Time.timeScale = 0.5f;
		s.Run (1f);
		Assert.Equal (3.25f, s.Passenger.transform.position.x, 3);
		Assert.Equal (Facing (s.Passenger, s.Door), s.Passenger.transform.rotation);
		// NewTarget puts the passenger on the door at once. One game second then moves it 1.5
		// units toward the Stop at x 0, leaving x 0.5.
		m.NewTarget (s.Stop.transform);
		Assert.Equal (s.Door.transform.position, s.Passenger.transform.position);
		s.Run (2f);
		Assert.Equal (0.5f, s.Passenger.transform.position.x, 3);
		// P1 is at (0, 0, 20), so the next 1.5 units run almost straight down z, from 60 to about
		// 58.5.
		m.MoveBrideFinalStop (s.P1.transform);
		s.Run (2f);
		Assert.Equal (58.5f, s.Passenger.transform.position.z, 3);
	}

	[Fact]
	public void WaterFailsTheLevelAndTrafficShowsTheWarning () {
		PlayScene s = Playing (0);
		string log = Logged (() => {
			s.Hit (s.TrafficCar);
			s.Run (1f);
			s.Hit (s.TrafficCar);
		});
		// Two parts means one vibration: the second hit, within a second of the first, does not
		// vibrate.
		Assert.Equal (2, log.Split ("Handheld: vibrate").Length);
		Assert.True (s.Play.Col.activeSelf);
		s.Run (1.05f);
		Assert.False (s.Play.Col.activeSelf);
		s.Enter (s.Water);
		Assert.False (s.Play.PlayPanel.activeSelf);
		Assert.True (s.Play.GameOverPanel.activeSelf);
		Assert.Equal (0f, AudioListener.volume);
		// The fail ad comes within 18 frames, 0.5625 s, of entering the water.
		Assert.Contains ("Ads: show level fail ad", Logged (() => s.Run (0.55f)));
		Assert.Equal (0.0001f, Time.timeScale);
	}

	[Fact]
	public void LevelEndCalledFromOutside () {
		PlayScene s = Playing (0);
		s.Play.OnGameOver ();
		Assert.False (s.Play.PlayPanel.activeSelf);
		Assert.True (s.Play.GameOverPanel.activeSelf);
		Assert.Equal (0.0001f, Time.timeScale);
		s = Playing (0);
		s.Play.OnLevelComplete ();
		// 0.45 s is 14 frames, 0.4375 s.
		s.Run (0.45f);
		Assert.True (s.Play.LevelCompletePanel.activeSelf);
	}

	[Fact]
	public void SteerAndTiltSwapTheSteeringMode () {
		PlayScene s = Playing (0);
		s.Play.Steer ();
		Assert.True (RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.False (RCC_Settings.Instance.useAccelerometerForSteering);
		Assert.False (s.Play.ster.activeSelf);
		Assert.True (s.Play.tillt.activeSelf);
		s.Play.Tilt ();
		Assert.False (RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.True (RCC_Settings.Instance.useAccelerometerForSteering);
		Assert.True (s.Play.ster.activeSelf);
		Assert.False (s.Play.tillt.activeSelf);
	}

	[Fact]
	public void PauseMenuPausesResumesAndLeaves () {
		PlayScene s = Playing (0);
		Assert.Contains ("Ads: show level complete or pause ad", Logged (s.Pause.PGame));
		Assert.True (s.Pause.Paused.activeSelf);
		Assert.Equal (0.0001f, Time.timeScale);
		Assert.Equal (0f, AudioListener.volume);
		s.Pause.RGame ();
		Assert.False (s.Pause.Paused.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (1f, AudioListener.volume);
		s.Pause.Reload ();
		Assert.Equal ("play", SceneManager.GetActiveScene ().name);
		// Reload removed the old scene, and a destroyed object converts to false.
		Assert.False (s.Bus);
		s.Pause.Next ();
		Assert.Equal ("menu", SceneManager.GetActiveScene ().name);
		Assert.True (PauseGame.IsNextLevelButtonClick);
		s.Pause.Home ();
		Assert.Equal ("loading", SceneManager.GetActiveScene ().name);
		Assert.True (PauseGame.IsSplashShow);
	}

	[Fact]
	public void WaterWavesScrollWithTime () {
		PlayScene s = Load (0);
		Vector4 offset = s.Water.GetComponent<Renderer> ().sharedMaterial.GetVector ("_WaveOffset");
		// Time.time carries over from earlier tests, so the expected offset is derived from it,
		// using WaveSpeed x 20 and z -16 and _WaveScale 0.1, wrapped into 0 to 1.
		double t = Time.time / 20.0 * 0.1;
		Assert.Equal (20 * t % 1, offset.x, 4);
		Assert.Equal (1 - 16 * t % 1, offset.z, 4);
	}

	[Fact]
	public void PathShowDrawsALineBetweenConsecutivePoints () {
		PlayScene s = Load (0);
		string log = Logged (() => s.Path.SendMessage ("OnDrawGizmos"));
		// Vector3 prints with two decimals, one line for each pair of neighbouring path points.
		Assert.Equal ("Gizmos: line (0.00, 0.00, 5.00) to (10.00, 0.00, 5.00)\nGizmos: line (10.00, 0.00, 5.00) to (20.00, 0.00, 5.00)\n", log.Replace ("\r", ""));
	}
}
