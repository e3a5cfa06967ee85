/*
 * Runs the loading scene until it switches to the menu, then stores the level and sound choice and
 * loads the play scene. It then scripts one pass through the level: close the instructions, pause
 * and resume, hit a car, drive through the checkpoints, then to the stop and the end point as the
 * level's kind calls for. After each step, Show prints the timer, the checkpoint count and the
 * visible panels.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. Shows the loading screen until it opens the menu, then, as
/// the menu would, sets the level (and sound) from the arguments and plays that level through.
/// Usage: Example [level] [soundCheck]
/// </summary>
public static class Program {

	static PlayScene s;

	public static void Main (string[] args) {
		int level = args.Length > 0 ? int.Parse (args [0]) : 1;

		PlayScene loading = PlayScene.Loading ();
		// Each Run of 0.05 s is two frames of 1/32 s.
		while (SceneManager.GetActiveScene ().name != "menu") {
			loading.Run (0.05f);
		}
		Show ("loading screen done");

		PlayerPrefs.SetInt ("Level", level);
		PlayerPrefs.SetInt ("SoundCheck", args.Length > 1 ? int.Parse (args [1]) : 0);
		s = PlayScene.Load (level);
		s.Run (0.05f);
		Show ("level " + level + " started, instructions: " + s.Play.InsText.text.Replace ("\n", " ").Trim ());

		s.Play.InstExit ();
		s.Run (2f);
		Show ("instructions closed");
		s.Pause.PGame ();
		s.Run (1f);
		Show ("paused");
		s.Pause.RGame ();
		s.Path.SendMessage ("OnDrawGizmos");
		s.Hit (s.TrafficCar);
		Show ("hit a traffic car");
		s.Run (2.5f);

		if (PlayScene.ReturnTrip (level)) {
			Show ("passenger on board");
		}
		// Points holds two checkpoints and then the end point, so this loop drives through the
		// first two only.
		for (int k = 0; k < s.Points.Length - 1; k++) {
			s.Drive (s.Points [k]);
			s.Run (1f);
			Show ("checkpoint " + (k + 1));
		}
		// Level 1 goes to the stop alone, level 2 to the end alone, and level 0 to both.
		if (!PlayScene.DropOff (level) && !PlayScene.ReturnTrip (level)) {
			s.Drive (s.Stop);
			s.Run (6f);
			Show ("passenger on board");
		}
		if (!PlayScene.PickUp (level)) {
			s.Drive (s.Points [s.Points.Length - 1]);
			s.Run (8f);
			Show ("end point");
		}
		Console.WriteLine ("water wave offset: " + s.Water.GetComponent<Renderer> ().sharedMaterial.GetVector ("_WaveOffset").x);
	}

	/// <summary>
	/// Before the play scene exists s is null, so only MissionCheck, the scene name and the time
	/// are printed.
	/// </summary>
	static void Show (string step) {
		string shown = "";
		if (s != null) {
			GamePlay g = s.Play;
			foreach (GameObject o in new[] { g.InstructionPanel, g.PlayPanel, s.Pause.Paused, g.Col, g.BusCamera, g.Passanger, g.CarPassanger, g.GameOverPanel, g.LevelCompletePanel }) {
				shown += o.activeInHierarchy ? o.name + ", " : "";
			}
			shown = "time left " + g.TimerText.text + ", checkpoints " + g.CheckText.text + "; shown: " + shown;
		}
		Console.WriteLine ("== " + step + ": " + shown + "MissionCheck " + PlayerPrefs.GetInt ("MissionCheck")
			+ ", scene " + SceneManager.GetActiveScene ().name + ", time " + Time.time.ToString ("0.00"));
	}
}
