/*
 * Tests that drive a PlayScene through the game rules: checkpoint counts, level completion and the
 * MissionCheck pref, timers, passenger boarding, sound on start, pause and resume, and water
 * lacking a renderer. Each test builds a scene with Playing or Load, moves the player with Drive
 * or Enter, advances time with Run, then checks UI objects and stored prefs.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class Rules : Fresh {

	/// <summary>
	/// Rows: level 3 with MissionCheck 3 moves it to 4 and shows Next; level 1 with 5 keeps 5;
	/// level 30 with 30 keeps 30 and hides Next.
	/// </summary>
	[Theory]
	[InlineData (3, 3, 4, true)]
	[InlineData (1, 5, 5, true)]
	[InlineData (30, 30, 30, false)]
	public void MissionCheckMovesOnlyFromTheLevelsOwnStep (int level, int before, int after, bool next) {
		PlayerPrefs.SetInt ("MissionCheck", before);
		PlayScene s = Playing (level);
		s.Drive (s.Points [2]);
		s.Run (1f);
		Assert.True (s.Play.LevelCompletePanel.activeSelf);
		Assert.Equal (after, PlayerPrefs.GetInt ("MissionCheck"));
		Assert.Equal (next, s.Play.NextBtn.activeSelf);
	}

	[Fact]
	public void EndPointStopsTheTimer () {
		PlayScene s = Playing (0);
		// Retagged as EndPoint, the third point counts only as the first checkpoint, clears the
		// timer text and leaves the complete panel hidden.
		s.Points [2].tag = "EndPoint";
		s.Drive (s.Points [2]);
		s.Run (3f);
		Assert.Equal ("1 / 3", s.Play.CheckText.text);
		Assert.Null (s.Play.TimerText.text);
		Assert.False (s.Play.LevelCompletePanel.activeSelf);
	}

	[Fact]
	public void ReturnTripTimerStartsWhenThePassengerBoards () {
		PlayScene s = Playing (5);
		// At 5.2 seconds the passenger shows but the timer is unset; 0.4 seconds later it reads
		// 120.
		s.Run (5.2f);
		Assert.True (s.Play.Passanger.activeSelf);
		Assert.Null (s.Play.TimerText.text);
		s.Run (0.4f);
		Assert.Equal ("120", s.Play.TimerText.text);
	}

	[Fact]
	public void PassengerBoardsOnlyAfterTheStopAndChr1Completes () {
		PlayScene s = Playing (1);
		// Touching the passenger before reaching the stop must not board it.
		s.Enter (s.Passenger);
		s.Run (1.5f);
		Assert.True (s.Passenger.activeSelf);
		Assert.False (s.Play.Passanger.activeSelf);
		s.Drive (s.Stop);
		s.Run (6f);
		Assert.True (s.Play.Passanger.activeSelf);
		Assert.True (s.Play.LevelCompletePanel.activeSelf);
	}

	[Fact]
	public void CheckpointsPastTheLastAreIgnored () {
		PlayScene s = Playing (0);
		s.Drive (s.Points [0]);
		s.Drive (s.Points [1]);
		// After two real checkpoints, the first extra brings the count to 3 / 3 and the second
		// changes nothing.
		for (int k = 0; k < 2; k++) {
			GameObject more = new GameObject ("More");
			more.tag = "CheckPoint1";
			more.AddComponent<Collider> ();
			s.Enter (more);
		}
		Assert.Equal ("3 / 3", s.Play.CheckText.text);
	}

	[Theory]
	[InlineData (1, 1f)]
	[InlineData (2, 0f)]
	public void StartAndResumeBringSoundBackUnlessSoundCheckIsTwo (int sound, float volume) {
		// Zeroing the volume first makes a restore to 1 visible; with SoundCheck 2 it stays at 0.
		AudioListener.volume = 0f;
		PlayScene s = Load (0, sound);
		Assert.Equal (volume, AudioListener.volume);
		s.Pause.PGame ();
		s.Pause.RGame ();
		Assert.Equal (volume, AudioListener.volume);
	}

	[Fact]
	public void WaterWithoutRendererOrMaterialDoesNothing () {
		PlayScene s = Load (0);
		Renderer r = s.Water.GetComponent<Renderer> ();
		// The test passes only if Run throws nothing, first with no material, then with no
		// renderer.
		r.sharedMaterial = null;
		s.Run (0.05f);
		Object.Destroy (r);
		s.Run (0.05f);
		Assert.Null (s.Water.GetComponent<Renderer> ());
	}
}
