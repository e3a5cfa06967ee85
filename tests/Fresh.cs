using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>A fresh start for each test, and the steps the tests share.</summary>
public abstract class Fresh {

	protected Fresh () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
		AudioListener.pause = false;
	}

	/// <summary>The "play" scene of the level after its first frame (Awake, Start, Update).</summary>
	protected static PlayScene Load (int level, int sound = 0) {
		PlayerPrefs.SetInt ("Level", level);
		PlayerPrefs.SetInt ("SoundCheck", sound);
		PlayScene s = PlayScene.Load (level);
		s.Run (0.05f);
		return s;
	}

	protected static PlayScene Playing (int level) {
		PlayScene s = Load (level);
		s.Play.InstExit ();
		return s;
	}

	protected static string Logged (Action act) {
		StringWriter log = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (log);
		try {
			act ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	protected static Quaternion Facing (GameObject from, GameObject to) {
		return Quaternion.LookRotation (to.transform.position - from.transform.position);
	}
}
