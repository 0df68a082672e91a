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

	public TestGame(int width = 960, int height = 640) : base(Prepare(width), height) { }

	static int Prepare(int width)
	{
		Engine.Output = Log.Add;
		Log.Clear();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "kart-test-" + Guid.NewGuid().ToString("N")));
		GlobalVars.language = "english";
		GlobalVars.gameMode = 1;
		GlobalVars.gameDifficulty = 3;
		GlobalVars.accelerometer = 0;
		GlobalVars.playerCarName = "Mustang";
		GlobalVars.track = string.Empty;
		GlobalVars.musicVolume = GlobalVars.effectsVolume = 1;
		BannerSysVars.initBanner = BannerSysVars.loadedBanner = false;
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
