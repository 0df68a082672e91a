// Starts the game as the example does, with a PlayerPrefs file of its own, the output kept, and
// the static settings the scripts share set back to their defaults.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestGame : Game
{
	public static readonly List<string> Log = new List<string>();

	/// <summary>A fresh game; keepPrefs restarts it with the settings the last one saved.</summary>
	public TestGame(int width = 960, int height = 640, bool keepPrefs = false) : base(Prepare(width, keepPrefs), height) { }

	static int Prepare(int width, bool keepPrefs)
	{
		Engine.Output = Log.Add;
		Log.Clear();
		if (!keepPrefs) Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "kart-test-" + Guid.NewGuid().ToString("N")));
		GlobalVars.language = "english";
		GlobalVars.gameMode = 1;
		GlobalVars.gameDifficulty = 3;
		GlobalVars.accelerometer = 0;
		GlobalVars.playerCarName = "Mustang";
		GlobalVars.track = string.Empty;
		GlobalVars.musicVolume = GlobalVars.effectsVolume = 1;
		BannerSysVars.initBanner = BannerSysVars.loadedBanner = false;
		GlobalVars.isClaxon = GlobalVars.playerCarHitted = GlobalVars.playerShield = GlobalVars.wrongWay = false;
		GlobalVars.hitTarget = null;
		GlobalVars.nearestEnemy = string.Empty;
		UnityEngine.Random.seed = 1;
		return width;
	}

	public string Run(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output += Execute(c);
		return output;
	}
}
